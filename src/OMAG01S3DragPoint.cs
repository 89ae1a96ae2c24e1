/*
 * Moves a pointer along the current trail. Start binds to OMAG01S3's current trail and places the
 * pointer on its first child. LateUpdate turns the pointer and eases it toward the newest entry in
 * list_trail_objs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class OMAG01S3DragPoint : MonoBehaviour
{
    public Transform tf_target;
    public List<GameObject> list_trail_objs;
    private Vector3 vel_func;
    private Transform tf_me;
    public OMAG01S3Trail com_trail;
    // Use this for initialization
    void Awake()
    {
        tf_me = GetComponent<Transform>();
    }
    void Start()
    {
        list_trail_objs = new List<GameObject>();
        com_trail = OMAG01S3.list_com[OMAG01S3.ind_com];
        transform.position = com_trail.transform.GetChild(0).transform.position;
    }
    void LateUpdate()
    {
        if (list_trail_objs.Count > 0 && list_trail_objs.Count < com_trail.list_points.Count)
        {
            // With n trail objects, faces along the segment from point n−1 to point n. Example:
            // with 3 objects, from list_points[2] toward list_points[3].
            tf_me.right = com_trail.list_points[list_trail_objs.Count].transform.position - com_trail.list_points[list_trail_objs.Count - 1].transform.position;
        }
        if (list_trail_objs.Count > 0)
        {  
            tf_me.position = Vector3.SmoothDamp(tf_me.position, list_trail_objs[list_trail_objs.Count - 1].transform.position, ref vel_func, 0.025f);
        }
    }
    bool is_re_show;
    void OnEnable()
    {
        // Unity runs Start once, so re-enabling after a disable calls it directly to rebind to the
        // trail at the new ind_com and clear the list.
        if (is_re_show)
        {
            Start();
        }
    }

    void OnDisable()
    {
        is_re_show = true;
    }
}
