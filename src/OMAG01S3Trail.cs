/*
 * Collects its active children as an ordered list of trail points in Awake and controls the alpha
 * of its own Image and its children's Images. Setting is_hide fades its own Image, which OnEnable
 * restores; OnDisable makes every child transparent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OMAG01S3Trail : MonoBehaviour
{
    public List<Transform> list_points;

    public Transform my_tf;

    private float value_a_def;

    private float value_a;

    public bool is_hide;

    void Awake()
    {
        list_points = new List<Transform>();

        my_tf = GetComponent<Transform>();

        // List order follows sibling order, which is the order OMAG01S3TouchPoint requires points
        // to be visited.
        for (int i = 0; i < my_tf.childCount; i++)
        {
            if (my_tf.GetChild(i).gameObject.activeInHierarchy)
            {
                list_points.Add(my_tf.GetChild(i));
            }
        }

        value_a_def = this.GetComponent<Image>().color.a;
        value_a = value_a_def;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (is_hide)
        {
            this.GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, value_a);
            // The fade rate is 0.75 times the start alpha per second, so any start alpha reaches 0
            // after about 1.33 s.
            value_a -= Time.deltaTime * value_a_def * 0.75f;
        }
    }

    void OnEnable()
    {
        this.GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, value_a_def);
        is_hide = false;
        value_a = value_a_def;
    }

    void OnDisable()
    {
        SetColorTrs(0);
    }

    public void SetColorTrs(float v)
    {
        for (int i = 0; i < my_tf.childCount; i++)
        {
            my_tf.GetChild(i).GetComponent<Image>().color = new Color(my_tf.GetChild(i).GetComponent<Image>().color.r,
                                              my_tf.GetChild(i).GetComponent<Image>().color.g,
                                              my_tf.GetChild(i).GetComponent<Image>().color.b, v);
        }
    }

}
