/*
 * Runs a picking game. Each round shows one base shape and six candidate shapes, one to three of
 * which match the base by name. Clicks on OMAG01S2ShapeItem raise the static is_next_round and
 * is_show_star flags, which Update consumes to count correct picks and show a pooled star. Once
 * every match is picked, HideShape plays the hide animations, advances ind_cur and has start build
 * the next round 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class OMAG01S2 : MonoBehaviour
{
    public List<Transform> list_tf_pos;
    public List<OMAG01S2ShapeItem> list_com;
    public List<GameObject> list_base_shape;

    [SerializeField]
    private List<GameObject> list_show_shape;
    public static string cur_name;
    public static int ind_cur;
    private int count;
    [SerializeField]
    private List<OMAG01S2ShapeItem> list_com_blance;
    public GameObject gb_chou_ti;
    private Vector3 vel_func;
    // Use this for initialization
    void Awake()
    {
        ADControl.getInstance().ShowTableScreenEnum("GAME");
        for (int i = 0; i < list_base_shape.Count; i++)
        {
            GameObject gb = list_base_shape[i];
            int r = Random.Range(0, list_base_shape.Count);
            list_base_shape[i] = list_base_shape[r];
            list_base_shape[r] = gb;
        }
        // Set here as well, so clicks compare against a valid name before the delayed start runs.
        cur_name = list_base_shape[ind_cur].gameObject.name;
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[3], OMA01root.GetComBtnVolumn());
        // Pools six hidden star copies under the template's parent; Update cycles through them.
        for (int i = 0; i < 6; i++)
        {
            GameObject gb_temp = GameObject.Instantiate(gb_star);
            gb_temp.transform.SetParent(gb_star.transform.parent);
            gb_temp.transform.localPosition = new Vector3(0, -220, -60);
            gb_temp.transform.localScale = Vector3.one;
            gb_temp.SetActive(false);
            list_star.Add(gb_temp);
        }
    }

    void Start()
    {
        StartCoroutine(start(2));
    }
    public static bool is_next_round;
    private int count_sum;
    // Update is called once per frame
    void Update()
    {
        // Eases the drawer back toward its local origin every frame with a 0.5 second smoothing
        // time.
        gb_chou_ti.transform.localPosition = Vector3.SmoothDamp(gb_chou_ti.transform.localPosition, Vector3.zero, ref vel_func, 0.5f);
        if (is_next_round)
        {
            is_next_round = false;
            count_sum++;
            // count_sum tallies correct picks this round. Reaching count ends the round and resets
            // the tally.
            if (count_sum == count)
            {
                count_sum = 0;
                StartCoroutine(HideShape(1.25f));
            }
        }

        if (is_show_star)
        {
            is_show_star = false;
            list_star[index_star].SetActive(true);
            OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[33], OMA01root.GetComBtnVolumn());
            StartCoroutine(show_star(1, list_star[index_star]));
            index_star++;
            // Wraps through the six pooled stars, so a seventh star reuses the first.
            index_star = index_star % 6;
        }
    }

    public GameObject gb_star;
    public List<GameObject> list_star;
    int index_star=0;
    public static bool is_show_star;
    IEnumerator show_star(float f,GameObject gb_star)
    {
        yield return new WaitForSeconds(f);
        gb_star.SetActive(false);
    }

    IEnumerator ShowShapeObj(float v, int i)
    {
        yield return new WaitForSeconds(v);

        list_show_shape[i].SetActive(true);
        // Tilts each shape by a random whole angle from −20 to 19 degrees.
        list_show_shape[i].transform.Rotate(Vector3.forward,Random.Range(0,40)-20);
        list_show_shape[i].GetComponent<Animator>().Play("shape_show");
        list_show_shape[i].GetComponent<OMAG01S2ShapeItem>().Reset();
    }

    IEnumerator start(float v)
    {
        yield return new WaitForSeconds(v);
        index_star = 0;
        cur_name = list_base_shape[ind_cur].gameObject.name;
        // The integer Range excludes its maximum, so 1 to 3 matching shapes are chosen and 6 −
        // count non-matching ones fill the rest, six in all.
        count = Random.Range(1, 4);
        list_com_blance = new List<OMAG01S2ShapeItem>();
        list_show_shape = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            bool is_this_man = false;
            // Draws until an unused item with the required name status turns up. list_com must
            // therefore hold at least count matching and 6 − count non-matching items.
            while (!is_this_man)
            {
                int n = Random.Range(0, list_com.Count);
                if (!list_com_blance.Contains(list_com[n]) && list_com[n].gb_s.name.Equals(cur_name))
                {
                    list_com_blance.Add(list_com[n]);
                    list_show_shape.Add(list_com[n].gameObject);
                    is_this_man = true;
                }
            }
        }
        for (int i = 0; i < 6 - count; i++)
        {
            bool is_this_man = false;
            while (!is_this_man)
            {
                int n = Random.Range(0, list_com.Count);
                if (!list_com_blance.Contains(list_com[n]) && !list_com[n].gb_s.name.Equals(cur_name))
                {
                    list_com_blance.Add(list_com[n]);
                    list_show_shape.Add(list_com[n].gameObject);
                    is_this_man = true;
                }
            }
        }

        list_base_shape[ind_cur].SetActive(true);
        list_base_shape[ind_cur].GetComponent<Animator>().Play("base_shape_show");

        for (int i = 0; i < list_show_shape.Count; i++)
        {
            GameObject gb = list_show_shape[i];
            int r = Random.Range(0, list_show_shape.Count);
            list_show_shape[i] = list_show_shape[r];
            list_show_shape[r] = gb;
        }
        // Slot 3 is skipped. Slots 0–2 place shapes 0–2 and each later slot places shape i − 1.
        // Each slot uses position i*2 or i*2+1; values 51–99 of 100 choose the first.
        for (int i = 0; i < list_tf_pos.Count / 2; i++)
        {
            if (i == 3)
            {
                continue;
            }
            int tt = i;
            if (i > 3)
            {
                tt = i - 1;
            }
            if (Random.Range(0, 100) > 50)
            {
                list_show_shape[tt].transform.position = list_tf_pos[i * 2].transform.position;
            }
            else
            {
                list_show_shape[tt].transform.position = list_tf_pos[i * 2 + 1].transform.position;
            }
            // On wide screens, shapes left of the gap move along their negative right axis and
            // shapes right of it along the positive axis, by f_width_adjust.
            if (OMA01root.is_width)
            {
                if (i < 3)
                {
                    list_show_shape[tt].transform.localPosition -= list_show_shape[tt].transform.right * OMA01root.f_width_adjust;
                }
                else if (i > 3)
                {
                    list_show_shape[tt].transform.localPosition += list_show_shape[tt].transform.right * OMA01root.f_width_adjust;
                }
            }
            StartCoroutine(ShowShapeObj(1f, tt));
        }
    }

    IEnumerator HideShape(float v)
    {
        yield return new WaitForSeconds(v);
        if (list_show_shape.Count > 0)
        {
            for (int i = 0; i < list_show_shape.Count; i++)
            {
                list_show_shape[i].GetComponent<Animator>().Play("shape_hide");
            }
        }

        list_base_shape[ind_cur].gameObject.GetComponent<Animator>().Play("base_shape_hide");

        ind_cur++;
        // Wraps to the first base shape after the last.
        ind_cur %= list_base_shape.Count;
        StartCoroutine(start(1.5f));
    }
}
