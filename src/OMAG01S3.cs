/*
 * Runs a tracing game over a shuffled list of trail shapes, shared through the static list_com and
 * ind_com, with only the current trail active. When the static is_show_shape flag is up and no
 * finger touches the screen, Update shows a star and ShowEnd reveals a matching picture and plays
 * its clip. The picture's OMAG01S3ShapeItem later raises is_next_round. That advances ind_com,
 * activates the next trail and re-enables the drag and touch points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class OMAG01S3 : MonoBehaviour
{
    public List<OMAG01S3Trail> list_com_trail;
    public static List<OMAG01S3Trail> list_com;
    public List<OMAG01S3ShapeItem> list_com_shape;
    public static int ind_com;
    public static bool is_next_round;
    public static bool is_hide_shape;
    public static bool is_show_shape;
    public GameObject gb_TouchPoint;
    public GameObject gb_DragPoint;
    private List<int> list_all_random_index;
    public GameObject gb_star;
    // Use this for initialization
    void Awake()
    {
        ADControl.getInstance().ShowTableScreenEnum("GAME");
        list_all_random_index = new List<int>();
        // Shuffles the trace shapes.
        for (int i = 0; i < list_com_trail.Count; i++)
        {
            OMAG01S3Trail temp = list_com_trail[i];
            int n = Random.Range(0, list_com_trail.Count);
            list_com_trail[i] = list_com_trail[n];
            list_com_trail[n] = temp;
        }
        // OMAG01S3DragPoint reads this static list in its Start, so the shuffle has to be in place
        // by then.
        list_com = list_com_trail;
        HideOtherSharp();
    }

    // Use this for initialization
    void Start()
    {
        ShowBtn();
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[4], OMA01root.GetComBtnVolumn());
    }

    // Update is called once per frame
    void Update()
    {
        if (is_show_shape)
        {
            // The flag stays set until no finger touches the screen, so the reward waits for the
            // touch to end.
            if (Input.touchCount == 0)
            {
                is_show_shape = false;
                gb_star.SetActive(true);
                OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[33], OMA01root.GetComBtnVolumn());
                StartCoroutine(show_star(1, gb_star));
                StartCoroutine(ShowEnd(1));
            }
        }
        if (is_next_round)
        {
            ind_com++;
            // Wraps to the first trail after the last.
            ind_com = ind_com % list_com.Count;
            HideOtherSharp();
            ShowBtn();
            is_next_round = false;
        }
    }

    public void ReloadScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(OMA01root.level_hx);
    }

    void HideOtherSharp()
    {
        for (int i = 0; i < list_com.Count; i++)
        {
            if (i != ind_com)
            {
                list_com[i].gameObject.SetActive(false);
            }
            else
            {
                list_com[i].gameObject.SetActive(true);
            }
        }
    }

    void ShowBtn()
    {
        gb_DragPoint.SetActive(true);
        gb_TouchPoint.SetActive(true);
    }

    IEnumerator ShowEnd(float v)
    {
        gb_DragPoint.SetActive(false);
        gb_TouchPoint.SetActive(false);
        yield return new WaitForSeconds(v);
        bool is_end = false;
        int tmp = -1;
        int count = 0;
        // Picks a random picture whose gb_shape name equals the current trail's name, preferring
        // ones not yet shown. After six draws that land on already-shown matches, it accepts a
        // repeat. Draws of non-matching pictures are not counted, so at least one matching picture
        // must exist for the loop to end.
        while (!is_end)
        {
            tmp = Random.Range(0, list_com_shape.Count);
            if (list_com_shape[tmp].GetComponent<OMAG01S3ShapeItem>().gb_shape.name.Equals(list_com[ind_com].gameObject.name))
            {
                if (!list_all_random_index.Contains(tmp))
                {
                    is_end = true;
                    list_all_random_index.Add(tmp);
                }
                else
                {
                    count++;
                    if (count > 5)
                    {
                        is_end = true;
                    }
                }
            }
        }
        list_com_shape[tmp].gameObject.SetActive(true);

        for (int j = 0; j < OMA01AudioList.clips.Count; j++)
        {
            // Finds the clip by comparing the picture object's name with clip names; with no
            // match, nothing plays.
            if (list_com_shape[tmp].gameObject.name.Equals(OMA01AudioList.clips[j].name))
            {
                OMA01AudioList.ads.Stop();
                OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[j], OMA01root.GetComBtnVolumn());
                break;
            }
        }
        list_com[ind_com].is_hide = true;

        // Restores the trail image to full alpha while keeping its colour.
        list_com[ind_com].gameObject.GetComponent<Image>().color = new Color(list_com[ind_com].gameObject.GetComponent<Image>().color.r, list_com[ind_com].gameObject.GetComponent<Image>().color.g, list_com[ind_com].gameObject.GetComponent<Image>().color.b, 1);
        list_com[ind_com].SetColorTrs(0);
    }

    IEnumerator show_star(float f, GameObject gb_star)
    {
        yield return new WaitForSeconds(f);
        gb_star.SetActive(false);
    }
}
