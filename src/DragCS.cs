/*
 * Makes a UI object follow the pointer while it is dragged, turning screen positions into local
 * coordinates of the nearest Canvas above it. Awake finds that Canvas and caches components.
 * OnDrag hands each event to SetPosition. All three drag handlers return early when no Canvas was
 * found or dragging is off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
public class DragCS : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    private Canvas canvas_in_parent;
    private Vector2 vec_pos_drag;

    public Transform my_tf;

    private CircleCollider2D my_collider;
    private Rigidbody2D my_rid;

    // Use this for initialization
    void Awake()
    {
        canvas_in_parent = this.FindInParents<Canvas>(gameObject);
        my_tf = GetComponent<Transform>();
        my_rid = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Searches upward starting with go itself. The object's own T wins; otherwise the first
    /// ancestor holding a T is returned. The result is null when go is null or no object up the
    /// chain has a T.
    /// </summary>
    public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        var comp = go.GetComponent<T>();

        if (comp != null)
        {
            return comp;
        }

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    #region IBeginDragHandler implementation
    /// <summary>
    /// Never set, so it stays false and every drag handler returns at once.
    /// </summary>
    private bool is_dragable;

    public void OnBeginDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable) { return; }
    }
    #endregion
    #region IDragHandler implementation

    public void OnDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable) { return; }
        SetPosition(data);
    }
    #endregion
    #region IEndDragHandler implementation
    public void OnEndDrag(PointerEventData data)
    {
        if (canvas_in_parent == null || !is_dragable) { return; }
    }
    #endregion
    private void SetPosition(PointerEventData data)
    {
        // Converts the pointer's screen position into the Canvas RectTransform's local space,
        // using the camera that received the press. The position is written only when the
        // conversion succeeds, so a failed point leaves the object where it was.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas_in_parent.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out vec_pos_drag))
        {
            my_tf.localPosition = vec_pos_drag;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
    }
    void OnTriggerStay2D(Collider2D other)
    {
        
    }
    void OnTriggerExit2D(Collider2D other)
    {
        
    }

}
