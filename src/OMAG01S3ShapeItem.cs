/*
 * Fades a reward picture in over about one second, holds it, then fades it out and signals
 * OMAG01S3 to advance. The static is_hide_shape flag switches the phase for every picture at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class OMAG01S3ShapeItem : MonoBehaviour
{
    public GameObject gb_shape;
    private Image my_img;
    private float f_a;
    private Vector3 pos_def;
    // Use this for initialization
    void Awake()
    {
        pos_def = this.transform.position;
        my_img = GetComponent<Image>();
        my_img.color = new Color(my_img.color.r, my_img.color.g, my_img.color.b, 0);
        my_tf = GetComponent<Transform>();
    }
    Transform my_tf;
    Vector3 vel_func;
    void LateUpdate()
    {
        if (!OMAG01S3.is_hide_shape)
        {
            my_img.color = new Color(my_img.color.r, my_img.color.g, my_img.color.b, f_a);
            f_a += Time.deltaTime; // 设置模型渐现
            if (f_a >= 1)
            {
                // NextShape waits 1.5 seconds, then switches to fading out from full alpha.
                StartCoroutine(NextShape(1.5f));
            }
        }
        else
        {
            my_img.color = new Color(my_img.color.r, my_img.color.g, my_img.color.b, f_a);
            f_a -= Time.deltaTime;
            if (f_a < 0)
            {
                // Clears the shared flag before deactivating, so the next picture fades in rather
                // than out.
                OMAG01S3.is_hide_shape = false;
                gameObject.SetActive(false);
                OMAG01S3.is_next_round = true;
            }
        }
    }
    IEnumerator NextShape(float v)
    {
        yield return new WaitForSeconds(v);
        OMAG01S3.is_hide_shape = true;
        f_a = 1;
    }

    void OnDisable()
    {
        
    }

    void OnEnable()
    {
        // Each activation restarts from the position recorded in Awake, at zero alpha.
        this.transform.position = pos_def;
        f_a = 0;
    }
}
