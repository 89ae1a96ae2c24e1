/*
 * Lets the player drag a UI piece over a canvas and drop it onto a target. On release, the piece
 * either glides back to where it started, or, if it overlaps a target with its own name and is
 * close enough, moves under that target, slides onto it, turns upright and scales to one. The
 * trigger callbacks keep the list of overlapping candidate targets, and Update runs both
 * animations frame by frame. Each arrival adds to the static sum shared by all pieces, and when
 * the sum reaches sum_max, OMAG01S1.is_restart is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(PolygonCollider2D))]
public class QiQiaoBanDragItem :
MonoBehaviour,
IDragHandler,
IBeginDragHandler,
IEndDragHandler
 {
    /// <summary>
    /// Found by FindInParents in Awake; when it is null every drag handler returns at once, so the
    /// piece cannot move.
    /// </summary>
    private Canvas canvas_in_parent;
    /// <summary>
    /// Filled by ScreenPointToLocalPointInRectangle with the pointer position in the canvas rect's
    /// local space.
    /// </summary>
    private Vector2 vec_pos_drag;
    public Transform MyTransform;
    private PolygonCollider2D my_collider;
    private Rigidbody2D my_rid;
    /// <summary>
    /// Local to the original parent; Reset and the return glide both aim at it.
    /// </summary>
    private Vector3 pos_default;
    private Vector3 scale_default;
    private Vector3 euler_default;
    /// <summary>
    /// SmoothDamp velocity, shared by the return glide and the glide onto a target.
    /// </summary>
    private Vector3 vel = Vector3.zero;
    /// <summary>
    /// Update tests this before is_go_to_pos, so a return glide takes priority.
    /// </summary>
    private bool is_back_default_pos = false;
    //trigger objs list
    public List<GameObject> list_trigger_objs;
    /// <summary>
    /// Set as a side effect of IsTriggerRightPosition; on a good drop it becomes the piece's
    /// parent.
    /// </summary>
    private GameObject gb_trigger_right_obj = null;

    [SerializeField]
    private bool is_go_to_pos = false;
    private Vector3 velf2 = Vector3.zero;
    private Vector3 velf3 = Vector3.zero;

    /// <summary>
    /// Static, so all pieces share one count of placed pieces. Reset and OMAG01S1.Awake set it back
    /// to zero.
    /// </summary>
    public static int sum = 0;
    /// <summary>
    /// Seven arrivals, counted across all pieces, are needed before the restart flag is raised.
    /// </summary>
    private int sum_max = 7;

    /// <summary>
    /// Cleared on a good drop so a placed piece cannot be dragged again; Reset sets it back.
    /// </summary>
    public bool is_dragable = true;

    /// <summary>
    /// Z angle during the snap animation, normalised to 0 up to 360 on drop.
    /// </summary>
    float f_angle_z;
    /// <summary>
    /// True when the drop angle is over 180, so the piece turns up to 360; otherwise it turns down
    /// to 0, taking the shorter way to upright.
    /// </summary>
    bool is_left;

    /// <summary>
    /// Makes the effect and sound play once per placement.
    /// </summary>
    bool is_showed_star = false;

    void Awake()
    {
        list_trigger_objs = new List<GameObject>();
        canvas_in_parent = FindInParents<Canvas>(gameObject);
        MyTransform = GetComponent<Transform>();
        my_collider = GetComponent<PolygonCollider2D>();
        // The collider only reports overlaps through the OnTrigger callbacks and never pushes
        // other pieces.
        my_collider.isTrigger = true;
        my_rid = GetComponent<Rigidbody2D>();
        // Scale and rotation are taken here, and position in Start.
        scale_default = MyTransform.localScale;
        euler_default = MyTransform.localEulerAngles;
        sum_max = 7;

        is_dragable = true;
        
    }

    void Start()
    {
        // Taken after every Awake, so it includes the wide-screen shift from OMAG01S1.
        pos_default = MyTransform.localPosition;
    }

    void Update()
    {       
        if (is_back_default_pos)
        {
            // 0.5 s smooth time; the glide stops within about 0.32 units, since 0.32 squared is
            // roughly 0.1.
            MyTransform.localPosition = Vector3.SmoothDamp(MyTransform.localPosition, pos_default, ref vel, 0.5f);
            if ((MyTransform.localPosition - pos_default).sqrMagnitude < 0.1f)
            {
                is_back_default_pos = false;
            }
        }
        else if (is_go_to_pos)
        {
            // Zero in the new parent's local space is the target's own position.
            MyTransform.localPosition = Vector3.SmoothDamp(MyTransform.localPosition, Vector3.zero, ref vel, 0.5f);
            MyTransform.localEulerAngles = new Vector3(0, 0, f_angle_z);
            if (is_left)
            {
                // At 60 fps this is 3 degrees a frame, so a drop at 270 reaches 360 in 30 frames,
                // or 0.5 s.
                f_angle_z += (180f * Time.deltaTime);
                if (f_angle_z >= 360)
                {
                    f_angle_z = 360;
                }
            }
            else
            {
                f_angle_z -= (180f * Time.deltaTime);
                if (f_angle_z <= 0f)
                {
                    f_angle_z = 0f;
                }
            }

            MyTransform.localScale = Vector3.SmoothDamp(MyTransform.localScale, Vector3.one , ref velf3, 0.5f);//当前的字图片大小合适

            // Squared distance 5 is about 2.24 units, so the effect starts a little before
            // arrival.
            if (MyTransform.localPosition.sqrMagnitude < 5f && !is_showed_star)
            {
                // The first child is taken to be the effect object; show_star hides it again 0.5 s
                // later.
                transform.GetChild(0).gameObject.SetActive(true);//特效开启
                OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[33], OMA01root.GetComBtnVolumn());

                StartCoroutine(show_star(0.5f,transform.GetChild(0).gameObject));//star show

                is_showed_star = true;
            }
            // Arrival is within about 0.032 units; the position is not snapped to exactly zero.
            if (MyTransform.localPosition.sqrMagnitude < 0.001f)
            {
                if (is_go_to_pos)
                {
                    sum++;
                }
                is_go_to_pos = false;
                // With sum_max 7, the piece whose arrival makes the seventh placement raises the
                // flag.
                if (sum >= sum_max)
                {
                    OMAG01S1.is_restart = true;
                }
            }
        }
    }
    
    public void OnBeginDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable) return;
        // Grabbing a piece cancels a return glide that is still running.
        is_back_default_pos = false;
    }
    public void OnDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable) return;
        SetPosition(data);
    }
    public void OnEndDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable) return;
        // The drop fails when nothing overlaps or when no overlapping target matches by name
        // within range.
        if (list_trigger_objs.Count == 0 || !IsTriggerRightPosition())
        {
            is_back_default_pos = true;
        }
        else
        {
            is_dragable = false;
            //去位置
            MyTransform.SetParent(gb_trigger_right_obj.transform);
            is_go_to_pos = true;
            f_angle_z = transform.localEulerAngles.z;
            // For example, -30 becomes 330, which gives is_left true and a turn up to 360; 90
            // gives a turn down to 0.
            f_angle_z = (f_angle_z + 360f) % 360f;
            if (f_angle_z > 180f)
            {
                is_left = true;
            }
            else {
                is_left = false;
            }

        }            
    }
    /// <summary>
    /// If the conversion fails the position stays as it was; on success the canvas-local point is
    /// written as the piece's local position.
    /// </summary>
    private void SetPosition(PointerEventData data)
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas_in_parent.GetComponent<RectTransform>(),
            data.position, data.pressEventCamera, out vec_pos_drag))
        {
            MyTransform.localPosition = vec_pos_drag;
        }
    }
    /// <summary>
    /// Checks go itself first, then each parent in turn; returns null when go is null or no object
    /// in the chain has a T.
    /// </summary>
    public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent <T>();
        if (comp != null)
            return comp;
        Transform t = go.transform.parent;
        
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // A target that already holds a placed piece has that piece as a child, so it is skipped
        // here, as are other pieces.
        if (other.transform.childCount != 0 || other.GetComponent<QiQiaoBanDragItem>() != null)
            return;
        
        if (!list_trigger_objs.Contains(other.gameObject))
        {
            list_trigger_objs.Add(other.gameObject);
        }
    }
    /// <summary>
    /// Re-adds overlaps that enter missed, such as those still overlapping after Reset cleared the
    /// list.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.transform.childCount != 0 || other.GetComponent<QiQiaoBanDragItem>() != null)
            return;
        if (!list_trigger_objs.Contains(other.gameObject))
        {
            list_trigger_objs.Add(other.gameObject);
        }
    }
    /// <summary>
    /// No filter is used here, so any listed object is removed on exit.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (list_trigger_objs.Contains(other.gameObject))
        {
            list_trigger_objs.Remove(other.gameObject);
        }
    }
    /// <summary>
    /// Only the first target whose name equals the piece's name is checked, using the world-space
    /// squared distance under 28 (about 5.3 units).
    /// </summary>
    private bool IsTriggerRightPosition()
    {
        bool is_contain = false;
        int index = -1;
        for (int i = 0; i < list_trigger_objs.Count; i++)
        {
            if (list_trigger_objs[i].name.Equals(MyTransform.name))
            {
                is_contain = true;
                index = i;
                break;
            }
        }
        if (is_contain)
        {
            if ((MyTransform.position - list_trigger_objs[index].transform.position).sqrMagnitude < 28f)
            {
                gb_trigger_right_obj = list_trigger_objs[index];
            }
            else
            {
                //不是有效位置
                is_contain = false;
                gb_trigger_right_obj = null;
            }
        }
        else
        {
            gb_trigger_right_obj = null;
        }
        return is_contain;
    }
    /// <summary>
    /// Each piece's Reset zeroes the shared sum. pos_default is local to the original parent, so
    /// the ancestor three levels up must be that parent for the piece to land where it started.
    /// </summary>
    public void Reset()
    {
        sum = 0;
        MyTransform.SetParent(MyTransform.parent.parent.parent);//只是为了 能够返回默认位置
        MyTransform.localPosition = pos_default;
        MyTransform.localScale = scale_default;
        MyTransform.localEulerAngles = euler_default;
        is_dragable = true;
        list_trigger_objs.Clear();
        is_showed_star = false;//点击重新开始 也置为 false
    }

    /// <summary>
    /// Hides gb_star after f seconds.
    /// </summary>
    IEnumerator show_star(float f, GameObject gb_star)
    {
        yield return new WaitForSeconds(f);
        gb_star.SetActive (false);
    }
}
