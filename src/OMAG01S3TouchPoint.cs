/*
 * Moves a trigger circle over a canvas with touches or EventSystem drags. As it overlaps the
 * points of the trail chosen by OMAG01S3.ind_com, it records them in order into
 * com_drag.list_trail_objs and makes each recorded point opaque; recording the last point sets
 * OMAG01S3.is_show_shape. When no touch is down, Update snaps the circle back onto com_drag and
 * clears the drag flag. Disabling sets is_re_show, so the next enable reruns Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
public class OMAG01S3TouchPoint : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Found in Awake by walking up the hierarchy; each drag handler does nothing while it is null.
    /// </summary>
    private Canvas canvas_in_parent;
    private Vector2 vec_pos_drag;

    public Transform my_tf;

    private CircleCollider2D my_collider;
    private Rigidbody2D my_rid;

    private bool is_dragable;

    public OMAG01S3Trail com_trail;

    public OMAG01S3DragPoint com_drag;

    public List<GameObject> list_trigger;

    [SerializeField]
    private bool is_draging;

    /// <summary>
    /// True from OnBeginDrag to OnEndDrag, so Update's touch-began jump does not fight an
    /// EventSystem drag.
    /// </summary>
    private bool is_sys_drag;

    [SerializeField]
    private bool is_re_show;

    /// <summary>
    /// After Awake this is 30; a touch start multiplies it by radiu_rate 2.5, giving 75, until
    /// OnEnable or OnDisable restores it.
    /// </summary>
    private float radiu_default;

    private float radiu_rate;

    void Awake()
    {
        canvas_in_parent = FindInParents<Canvas>(gameObject);
        my_tf = GetComponent<Transform>();
        my_rid = GetComponent<Rigidbody2D>();
        my_collider = GetComponent<CircleCollider2D>();

        my_rid.gravityScale = 0;
        my_collider.radius = 30;
        my_collider.isTrigger = true;
        // The collider stays off until Start has placed the circle on the trail's first point.
        my_collider.enabled = false;

        radiu_default = my_collider.radius;
        radiu_rate = 2.5f;
    }

    void Start()
    {
        is_dragable = true;

        // Destroys objects left in list_trigger from an earlier run before replacing the list.
        if (list_trigger.Count > 0)
        {
            for (int i = 0; i < list_trigger.Count; i++)
            {
                Destroy(list_trigger[i]);
            }
        }

        list_trigger = new List<GameObject>();

        // list_points[0] must exist, otherwise the next line throws.
        com_trail = OMAG01S3.list_com[OMAG01S3.ind_com];

        my_tf.position = com_trail.list_points[0].position;
        my_collider.enabled = true;
    }

    void Update()
    {
        // Keeps this object drawn just above the drag point among its siblings.
        my_tf.SetSiblingIndex(com_drag.transform.GetSiblingIndex() + 1);

        if (Input.touchCount == 0)
        {
            my_tf.position = com_drag.transform.position;

            is_draging = false;
        }

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && !is_sys_drag)
            {
                my_collider.radius = radiu_default * radiu_rate;
                // On success the circle jumps to the touch, converted with Camera.main into the
                // canvas's local space.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas_in_parent.GetComponent<RectTransform>(), Input.GetTouch(0).position, Camera.main, out vec_pos_drag))
                {
                    my_tf.localPosition = vec_pos_drag;

                    is_draging = true;
                }
                
            }
        }
    }

    /// <summary>
    /// Returns the first T on go or its nearest ancestor that has one, or null when go is null or
    /// none is found.
    /// </summary>
    public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;

        var comp = go.GetComponent<T>();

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

    public void OnBeginDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable)
        {
            return;
        }

        is_draging = true;

        is_sys_drag = true;
    }

    public void OnDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable)
        {
            return;
        }

        SetPosition(data);
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable)
        {
            return;
        }

        is_draging = false;

        is_sys_drag = false;
    }

    void SetPosition(PointerEventData data)
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas_in_parent.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out vec_pos_drag))
        {
            my_tf.localPosition = vec_pos_drag;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        TriggerFunc(other);
    }
    
    /// <summary>
    /// Calling on Stay too lets a point that was already overlapped before is_draging turned true
    /// still be recorded.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        TriggerFunc(other);
    }

    /// <summary>
    /// Adds other only when the trail is not complete, other is not yet recorded, it is exactly the
    /// next expected point, and a drag is on or nothing is recorded yet. With 2 recorded, only
    /// list_points[2] can be added; the first point needs no drag because Start places the circle
    /// on it.
    /// </summary>
    void TriggerFunc(Collider2D other)
    {
        if (com_drag.list_trail_objs.Count < com_trail.list_points.Count)
        {
            if (!com_drag.list_trail_objs.Contains(other.gameObject))
            {
                if (com_trail.list_points[com_drag.list_trail_objs.Count] == other.gameObject.transform)
                {
                    if (is_draging || com_drag.list_trail_objs.Count == 0)
                    {
                        com_drag.list_trail_objs.Add(other.gameObject);

                        // Keeps the point's RGB and sets alpha to 1.
                        other.GetComponent<Image>().color = new Color(other.GetComponent<Image>().color.r, other.GetComponent<Image>().color.g, other.GetComponent<Image>().color.b, 1);

                        if (com_drag.list_trail_objs.Count == com_trail.list_points.Count)
                        {
                            OMAG01S3.is_show_shape = true;
                        }
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        // Unity calls Start once by itself, so later enables rerun it here.
        if (is_re_show)
        {
            Start();
        }

        my_collider.radius = radiu_default;
    }

    void OnDisable()
    {
        is_re_show = true;

        my_collider.enabled = false;

        is_draging = false;
        is_sys_drag = false;

        my_collider.radius = radiu_default;
    }

}
