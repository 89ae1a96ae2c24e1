/*
 * Makes a candidate shape clickable. A correct pick, whose gb_s name equals OMAG01S2.cur_name,
 * signals the round controller, disables the button and glides the shape to endMarker. A wrong
 * pick vibrates the device. Reset re-arms the button when the shape is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class OMAG01S2ShapeItem : MonoBehaviour
{
    public GameObject gb_s;
    Button my_btn;
    public Transform endMarker;

    // Use this for initialization
    void Awake()
    {
        my_btn = GetComponent<Button>();
        my_btn.onClick.AddListener(() =>
        {
            OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[0], OMA01root.GetComBtnVolumn());
            if (gb_s.name.Equals(OMAG01S2.cur_name))
            {
                OMAG01S2.is_next_round = true;
                is_in = true;
                gameObject.GetComponent<Button>().enabled = false;
                gameObject.GetComponent<Animator>().Play("shape_hide");
                // If the drawer is already in its open state, another correct pick crossfades to
                // the alternate open animation rather than replaying the first.
                if (gb_chou_ti.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("chou_ti_open"))
                {
                    gb_chou_ti.GetComponent<Animator>().CrossFade("chou_ti_open2", 0.25f);
                }
                else
                {
                    gb_chou_ti.GetComponent<Animator>().Play("chou_ti_open");
                }
            }
            else
            {
                Handheld.Vibrate();
            }
        });
    }
    bool is_in;
    Vector3 vel_func;
    public GameObject gb_chou_ti;
    // Use this for initialization
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        if (is_in)
        {
            transform.position = Vector3.SmoothDamp(transform.position, endMarker.position, ref vel_func, 0.3f);
            // A squared distance under 0.1 means within about 0.32 units. The star signal then
            // fires once and the glide stops.
            if ((transform.position - endMarker.position).sqrMagnitude < 0.1f)
            {
                OMAG01S2.is_show_star = true;
                is_in = false;
            }
        }

    }

    public void Reset()
    {
        is_in = false;
        gameObject.GetComponent<Button>().enabled = true;
    }
}
