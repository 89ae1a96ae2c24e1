/*
 * Runs a sequence of shape puzzles. Awake shuffles the puzzle objects, clears the shared piece
 * counter and game-over state, and spreads the left and right piece columns on wide screens. Start
 * shows the first puzzle. Update polls the static is_restart flag and, when it is raised, shows
 * the game-over panel half a second later. Both the next-round and replay buttons reset every
 * piece through ResetPinTu; next round also switches to the following puzzle, wrapping at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OMAG01S1 : MonoBehaviour
{
    public  List<GameObject> list_gbs;
    [SerializeField]
    private int index_cur = 0;

    public List<GameObject> list_item_left;
    public List<GameObject> list_item_right;

    public static bool is_restart;
    public static bool is_reset;

    public GameObject gb_game_over;
    public GameObject gb_ad;

    public GameObject gb_star;
    public static GameObject gbs_star;

    // Use this for initialization
    void Awake()
    {
        ADControl.getInstance().ShowTableScreenEnum("GAME");
        // Swaps each slot with a random slot so puzzle order changes per visit; Start then shows
        // list_gbs[0].
        for (int i = 0; i < list_gbs.Count; i++)
        {
            int rand = UnityEngine.Random.Range(0, list_gbs.Count);
            GameObject gb = list_gbs[rand];
            list_gbs[rand] = list_gbs[i];
            list_gbs[i] = gb;
        }
        gb_game_over.SetActive(false);
        ADControl.getInstance().IsCanShowRest = true;
        ADControl.getInstance().IsShow = false;
        is_restart = false;
        QiQiaoBanDragItem.sum = 0;
        if (OMA01root.is_width)
        {
            // Same wide-screen excess as OMA01root.f_width_adjust but scaled by 0.25: at 16:9 on a
            // 768-high canvas, about 91.7 units outward on each side.
            float f = (OMA01root.canvas_width - OMA01root.canvas_height * 1.3f) * 0.25f;
            for (int i = 0; i < list_item_left.Count; i++)
            {
                list_item_left[i].transform.localPosition -= Vector3.right * f;
            }
            for (int i = 0; i < list_item_right.Count; i++)
            {
                list_item_right[i].transform.localPosition += Vector3.right * f;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        list_gbs[index_cur % list_gbs.Count].SetActive(true);
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[1], OMA01root.GetComBtnVolumn());
    }

    // Update is called once per frame
    void Update()
    {
        if (is_restart)
        {
            // Cleared before the coroutine starts, so each raise schedules the panel once.
            is_restart = false;
            StartCoroutine(game_over_show());
        }
    }
    IEnumerator game_over_show()
    {
        yield return new WaitForSeconds(0.5f);
        gb_game_over.SetActive(true);
        gb_ad.SetActive(false);
        ADControl.getInstance().IsCanShowRest = false;
        ADControl.getInstance().IsShow = true;
    }

    public void BtnNextRound()
    {
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[0], OMA01root.GetComBtnVolumn());
        ResetPinTu();
        list_gbs[index_cur % list_gbs.Count].SetActive(false);
        // Pre-increments, then wraps. Example: with 3 puzzles and index_cur at 2, puzzle 2 is
        // hidden and 3 % 3 = 0 is shown.
        list_gbs[++index_cur % list_gbs.Count].SetActive(true);
    }

    public void BtnRePlay()
    {
        ResetPinTu();
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[0], OMA01root.GetComBtnVolumn());
    }

    void ResetPinTu()
    {
        is_restart = false;
        gb_game_over.SetActive(false);
        ADControl.getInstance().IsCanShowRest = true;
        ADControl.getInstance().IsShow = false;

        for (int i = 0; i < list_item_left.Count; i++)
        {
            // Every item in both lists must carry a QiQiaoBanDragItem.
            list_item_left[i].GetComponent<QiQiaoBanDragItem>().Reset();
        }
        for (int i = 0; i < list_item_right.Count; i++)
        {
            list_item_right[i].GetComponent<QiQiaoBanDragItem>().Reset();
        }
    }

    IEnumerator show_star(float f)
    {
        yield return new WaitForSeconds(f);
        gb_star.SetActive(false);
    }
}
