/*
 * Paints the color in OMA01root.color_sel into an Image's texture with a soft-edged circular brush
 * driven by a single touch. Awake sizes the canvas from the CanvasScaler, picks the texture to
 * paint and builds brush tables; Start copies the pixels into myColors, notes nearly transparent
 * ones and lines up the sibling instances in list_com. Each frame CalcWhoIam lets only the last
 * enabled instance in list_com found under the pointer paint. TouchPaint stamps the brush at the
 * touch, fills the gap from the previous position with more stamps, restores saved alphas and
 * uploads myColors.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class PainterImageSprite :MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler ,IPointerEnterHandler
{
    public bool is_back_up;


    private enum draw_type
    {
        circle
    }


    public Transform my_tf;

    private RectTransform rect;

    /// <summary>
    /// width and height are the RectTransform size truncated to int and double as pixel counts, so
    /// Start reads a width × height block that the texture must contain.
    /// </summary>
    public int width, height, width_half, height_half;

    //Texture2D对象
    private Texture2D tex2d;

    public Color color_show;

    [SerializeField]
    private draw_type myDrawType;

    /// <summary>
    /// spce sets stamp spacing as a fraction of radius (0.5 if left 0); spce_vec is the step length
    /// in local units between gap-filling stamps (1 if left 0).
    /// </summary>
    public float spce;
    public float spce_vec;
    /// <summary>
    /// Parallel lists: the myColors index of every pixel whose alpha was below 0.5 in Start, and
    /// that pixel's original alpha.
    /// </summary>
    List<int> list_index_tp;
    List<float> list_a_transport;

    private Vector3 pos_local;
    private Vector3 pos_local_tmp;

    //中心点，鼠标点击的点
    public int center_x, center_x_last, center_y, center_y_last;
    /// <summary>
    /// Brush radius in texture pixels; powrs and array_sin are sized from it, so both must be
    /// rebuilt if it changes.
    /// </summary>
    public int radius;
    /// <summary>
    /// Working copy of the pixels, row-major, so pixel (x, y) is at x + y * width.
    /// </summary>
    private Color[] myColors;
    private Vector3 pos_last;
    public bool is_draw;
    private Vector3 vec_dir;
    private Vector3 vec_dir_last;

    Color color_tp;

    /// <summary>
    /// While set, Update returns before painting.
    /// </summary>
    public Transform hua_bi;
    
    public CanvasScaler canvas_scale;

    private float screen_ratio;
    [SerializeField]
    private float canvas_width;
    [SerializeField]
    private float canvas_height;
    private Vector3 vec_half_canvas;

    private Texture2D painting_tex2d;

    private float ratio;

    private GameObject gb_forward;

    private Vector3 center;
    private Vector3 vec_rise;
    private Vector3 vec_set;

    private Dictionary<int, float> dic_angle_value;

    #region bool
    /// <summary>
    /// array_sin[r] holds the circle's half-width at row offset r as a fraction of radius.
    /// </summary>
    private float[] array_sin;

    public bool is_paiting;

    //所有组件
    bool is_changed_list_com;
    [SerializeField]
    Component[] list_com;
    //绘图范围
    int x_max, x_min;
    int y_max, y_min;
    /// <summary>
    /// index_limit (20000) is the value SetXYDefault writes into all four bounds.
    /// </summary>
    private int index_limit;
    #endregion

    #region audio
    AudioSource audSource;

    //pic audio
    private static bool is_play_audio;
    #endregion

    void OnDisable()
    {
    }

    void OnEnable()
    {
    }

    #region Monobehaviours
    //初始化获取Image的Sprite图片
    void Awake()
    {
        this.gameObject.AddComponent<AudioSource>();
        // GetComponent returns the first AudioSource on the object, which may be one already there
        // rather than the one just added.
        audSource = GetComponent<AudioSource>();
        canvas_scale = FindInParents<CanvasScaler>(this.gameObject);

        // Without a CanvasScaler ancestor nothing else is set up, and Start returns early too.
        if (canvas_scale == null)
        {
            return;
        }

        canvas_height = canvas_scale.referenceResolution.y;

        // Canvas height is the reference height and its width follows the screen's aspect:
        // reference height 1080 on a 2400 × 1080 screen gives a ratio of about 2.22 and a
        // canvas_width of 2400.
        screen_ratio = (float)Screen.width / Screen.height;

        canvas_width = screen_ratio * canvas_height;

        vec_half_canvas = new Vector3(canvas_width * 0.5f, canvas_height * 0.5f, 0);

        rect = GetComponent<RectTransform>();

        tex2d = GetComponent<Image>().sprite.texture;

        painting_tex2d = tex2d;

        // Without the backup flag the sprite's own texture is painted directly, so strokes change
        // that texture asset; with it a copy is painted and shown instead.
        if (is_back_up)
        {
            // The copy starts empty; Start fills it from the original pixels, and the new sprite
            // keeps the old sprite's rect with a centred pivot.
            painting_tex2d = new Texture2D(tex2d.width, tex2d.height, TextureFormat.ARGB32, false);
            GetComponent<Image>().sprite = Sprite.Create(painting_tex2d, GetComponent<Image>().sprite.rect, new Vector2(0.5f, 0.5f));
        }

        width = (int)rect.rect.width;
        height = (int)rect.rect.height;

        width_half = Mathf.FloorToInt(rect.rect.width * 0.5f);
        height_half = Mathf.FloorToInt(rect.rect.height * 0.5f);

        list_index_tp = new List<int>();
        list_a_transport = new List<float>();

        my_tf = GetComponent<Transform>();

        myColors = new Color[0];

        radius = 40;
        // Dividing by the x scale keeps the brush the same size on screen: scale 2 gives 20
        // pixels, scale 0.5 gives 80; Convert.ToInt16 rounds, so 40 / 3 gives 13.
        radius = System.Convert.ToInt16(radius / Mathf.Abs(my_tf.localScale.x));

        // Must follow the radius assignment, since powrs is sized from it.
        CalcPowerRadius();

        //初始化画笔大小
        if (spce == 0)
        {
            spce = 0.5f;
        }

        if (spce_vec == 0)
        {
            spce_vec = 1.0f;
        }

        color_tp = new Color(0, 0, 0, 0);

        // Its transform only serves to orient the stroke direction in TouchPaint.
        gb_forward = new GameObject();

        vec_dir_last = Vector3.zero;

        index_limit = 20000;

        x_max = index_limit;
        x_min = index_limit;
        y_max = index_limit;
        y_min = index_limit;
    }

    //初始化app像素
    void Start()
    {
        if (canvas_scale == null)
        {
            return;
        }

        // Reads the original texture and writes it into the painting texture, which fills the copy
        // made when is_back_up is set.
        myColors = tex2d.GetPixels(0, 0, width, height);

        // 渲染到图片中
        painting_tex2d.SetPixels(0, 0, width, height, myColors);
        painting_tex2d.Apply();

        // Alpha below 0.5 marks a pixel as outside the paintable shape; FindRightMe rejects such
        // pixels and TouchPaint restores their alpha each frame.
        for (int i = 0; i < myColors.Length; i++)
        {
            if (myColors[i].a < 0.5f)
            {
                list_index_tp.Add(i);

                list_a_transport.Add(myColors[i].a);
            }
        }

        CalcAngleValue();

        // Gathers every PainterImageSprite under this object's parent, moves all but the first
        // under the first one's parent, restores each local scale that SetParent adjusts, and
        // places each right after the previous one so list order matches sibling order.
        list_com = transform.parent.GetComponentsInChildren<PainterImageSprite>();

        for (int i = 1; i < list_com.Length; i++)
        {
            var tmp = list_com[i].transform.localScale;

            list_com[i].transform.SetParent(list_com[0].transform.parent);

            list_com[i].transform.localScale = tmp;

            list_com[i].transform.SetSiblingIndex(list_com[i - 1].transform.GetSiblingIndex() + 1);
        }

        // Only a copy; the brush reads OMA01root.color_sel afresh on each stamp.
        color_show = OMA01root.color_sel;
    }

    /// <summary>
    /// array_sin[r] = sin(acos(r / radius)), that is sqrt(1 − (r/radius)²). With radius 20, r = 10
    /// gives 0.866, so that row spans up to 17 pixels each side. Row 0 uses 1/radius, giving 0.9987
    /// instead of 1, and array_sin[radius] stays 0, so the row at full radius draws nothing.
    /// </summary>
    public void CalcAngleValue()
    {
        array_sin = null;
        array_sin = new float[radius + 1];

        for (int r = 0; r < radius; r++)
        {
            if (r == 0)
            {
                array_sin[r] = Mathf.Sin(Mathf.Acos(1.0f / radius));
            }
            else if (r == radius - 1)
            {
                array_sin[r] = Mathf.Sin(Mathf.Acos((float)(radius - 1) / radius));
            }
            else
            {
                array_sin[r] = Mathf.Sin(Mathf.Acos((float)r / radius));
            }
        }
    }

    private float[] powrs;

    public void CalcPowerRadius()
    {
        // Squares of 0..radius, looked up as squared offsets by the brush.
        powrs = new float[radius+1];

        for (int i = 0; i <= radius; i++)
        {
            powrs[i] = i*i;
        }
    }

    private float r_c;


    #endregion

    #region Update

    // Update is called once per frame
    public bool is_begin;
    void Update()
    {
        if (!is_begin)
        {
            return;
        }

        // A new press or touch re-decides which instance owns the stroke.
        if (Input.GetMouseButtonDown(0))
        {
            CalcWhoIam();
        }

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                CalcWhoIam();
            }
        }

        // An instance that does not own the stroke re-checks only while no instance in list_com is
        // painting, so the owner keeps a stroke even when it crosses other images.
        if (!is_paiting)
        {
            if (Input.GetMouseButton(0))
            {
                if (!CalcAllComIsPaiting())
                {
                    CalcWhoIam();
                }
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase != TouchPhase.Ended)
                {
                    if (!CalcAllComIsPaiting())
                    {
                        CalcWhoIam();
                    }
                }
            }
        }

        if (!is_paiting)
        {
            audSource.volume = 0;

            return;
        }

        // With hua_bi set, painting and the volume change below are skipped.
        if (hua_bi != null)
        {
            return;
        }

        // Sound plays only while the touch is over this image outside its nearly transparent
        // pixels; painting goes on either way.
        if (Input.touchCount == 1 && !FindRightMe(Input.GetTouch(0).position))
        {
            audSource.volume = 0;
        }
        else
        {
            audSource.volume = 1.0f;
        }

        TouchPaint();
    }

    

    /// <summary>
    /// Walks list_com from the end and stops at the first enabled instance that FindRightMe places
    /// under Input.mousePosition; this one paints only if that instance is itself, and a miss
    /// everywhere leaves it off.
    /// </summary>
    private void CalcWhoIam()
    {
        is_paiting = false;

        for (int i = list_com.Length - 1; i >= 0; i--)
        {
            PainterImageSprite pimh = (PainterImageSprite)list_com[i];

            if (pimh.enabled)
            {
                if (pimh.FindRightMe(Input.mousePosition))
                {
                    if (pimh == this)
                    {
                        is_paiting = true;
                    }
                    else
                    {
                        is_paiting = false;
                    }

                    break;
                }
            }
        }
    }
    #endregion
    #region find
    public bool FindRightMe(Vector3 mouse_pos)
    {
        
        // Screen position to image-local coordinates: scale to canvas units, move the origin to
        // the canvas centre, subtract position and pivot offset, undo the scale. With canvas_width
        // equal to Screen.width, a touch at (1300, 600), half canvas (1200, 540), position 0,
        // centred pivot and scale 1 give (100, 60).
        Vector3 dis = (mouse_pos * (canvas_width / Screen.width) - vec_half_canvas - my_tf.localPosition - new Vector3((0.5f - rect.pivot.x) * width, (0.5f - rect.pivot.y) * height, 0) * my_tf.localScale.x) / my_tf.localScale.x;

        // Also sets center_x and center_y, which the transparency check reads.
        Calculate(dis);

        if (Mathf.Abs(dis.x) <= width_half && Mathf.Abs(dis.y) <= height_half && !list_index_tp.Contains(center_x + center_y * width))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        
    }
    public void OnDrag(PointerEventData data)
    {
        
    }
    public void OnEndDrag(PointerEventData data)
    {
        
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
       
    }
    #endregion

    #region draw


    //触屏绘制
    void TouchPaint()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Ended)
            {
                // If the touch has ended, pos_local keeps last frame's value.
                pos_local = ((Vector3)Input.GetTouch(0).position * (canvas_width / Screen.width) - vec_half_canvas - my_tf.localPosition - new Vector3((0.5f - rect.pivot.x) * width, (0.5f - rect.pivot.y) * height, 0) * my_tf.localScale.x) / my_tf.localScale.x;
            }
        }

        if (Mathf.Abs(pos_local.x) < width * 0.5f && Mathf.Abs(pos_local.y) < height * 0.5f)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase != TouchPhase.Ended)
                {
                    Calculate(pos_local);
                    Draw();

                    // The first stamp of a stroke sets pos_last to itself, so no gap is filled.
                    if (!is_draw)
                    {
                        is_draw = true;
                        
                        pos_last = pos_local;
                    }

                    // Points from the current position back to the previous one.
                    vec_dir = pos_last - pos_local;

                    pos_local_tmp = pos_local;

                    Vector3 vec_dusp = Vector3.zero;

                    // For moves longer than radius × spce (10 with radius 20 and spce 0.5),
                    // gb_forward turns along the move and last frame's direction is expressed in
                    // its frame; the sign of vec_dusp.y gives the side the stroke was bending
                    // toward.
                    if (vec_dir.sqrMagnitude > radius * radius * spce * spce)
                    {
                        gb_forward.transform.forward = vec_dir;

                        if (vec_dir_last != Vector3.zero)
                        {
                            vec_dusp = gb_forward.transform.InverseTransformDirection(vec_dir_last);
                        }
                    }

                    float dispos = 0;

                    int countmp = 0;

                    // Walks from the current position toward pos_last in steps of spce_vec,
                    // stamping each step, until within radius × spce / |scale.x|. A 50-unit move
                    // with radius 20, spce 0.5, spce_vec 1 and scale 1 takes about 40 stamps.
                    while (is_draw && (pos_local - pos_last).sqrMagnitude > radius * radius * spce * spce / (Mathf.Abs(transform.localScale.x) * Mathf.Abs(transform.localScale.x)))
                    {
                        // The ratio is the fraction of the move still left, so dispos falls from
                        // 0.5 and turns negative past halfway, flipping the sideways offset, which
                        // is zero when |vec_dusp.y| < 0.05, and bowing the filled path.
                        dispos = Mathf.Sqrt((pos_last - pos_local).sqrMagnitude / vec_dir.sqrMagnitude) - 0.5f;


                        pos_local += vec_dir.normalized * spce_vec + -dispos * 0.5f * gb_forward.transform.up.normalized * (Mathf.Abs(vec_dusp.y) < 0.05f ? 0 : Mathf.Sign(vec_dusp.y));

                        Calculate(pos_local);
                        Draw();

                        countmp++;
                    }


                    // The walk moved pos_local, so the previous position is recomputed from the
                    // touch itself.
                    pos_last = ((Vector3)Input.GetTouch(0).position * (canvas_width / Screen.width) - vec_half_canvas - my_tf.localPosition - new Vector3((0.5f - rect.pivot.x) * width, (0.5f - rect.pivot.y) * height, 0) * my_tf.localScale.x) / my_tf.localScale.x;

                    //还原半透明颜色
                    for (int i = 0; i < list_index_tp.Count; i++)
                    {
                        // Painting changes these pixels' RGB but their saved alpha comes back, so
                        // strokes stay hidden outside the shape.
                        myColors[list_index_tp[i]].a = list_a_transport[i];
                    }

                    // The whole texture is uploaded on every frame that paints.
                    painting_tex2d.SetPixels(0, 0, width, height, myColors);
                    painting_tex2d.Apply();

                    vec_dir_last = vec_dir;

                    SetXYDefault();
                }
            }
        }

        // Any touch count other than one ends the stroke and gives up ownership until CalcWhoIam
        // runs again.
        if (Input.touchCount != 1)
        {
            is_draw = false;
            is_paiting = false;

            SetXYDefault();

            audSource.volume = 0;
        }
    }
    
    /// <summary>
    /// Turns a local position with origin at the image centre into pixel indices clamped to the
    /// image: width 400 maps x = −50 to 150, and x = −250 to −50, clamped to 0.
    /// </summary>
    public void Calculate(Vector3 pos)
    {
        center_x = Mathf.FloorToInt(GetXvalue(pos.x));

        if (center_x < 0)
        {
            center_x = 0;
        }

        if (center_x > width - 1)
        {
            center_x = width - 1;
        }

        center_y = Mathf.FloorToInt(GetYvalue(pos.y));

        if (center_y < 0)
        {
            center_y = 0;
        }

        if (center_y > height - 1)
        {
            center_y = height - 1;
        }
    }

    //绘制
    void Draw()
    {
        if (myDrawType == draw_type.circle)
        {
            DrawCircle();
        }
    }

    public int countmp = 0;
    //圆形滤镜
    void DrawCircle()
    {
        // For each row offset i and column offset d = radius − j, writes four mirrored pixels (±d,
        // ±i), each only if inside the image and d < array_sin[i] × radius. Squared distance up to
        // 0.8 × radius² gets color_sel outright; farther pixels blend with t = (0.9 − (radius² −
        // r_c) / radius²) × 1.1, clamped by Color.Lerp. With radius 10, r_c = 85 gives t = 0.825,
        // mostly keeping the old color. countmp counts the blended writes of the last stamp.
        countmp = 0;

        for (int i = 0; i <= radius; i++)
        {
            for (int j = 0; j <= radius; j++)
            {
                r_c = powrs[radius-j] + powrs[i];
                
                int ind1 = (center_x + (radius - j)) + (i + center_y) * width;

                if (center_x + (radius - j) < width &&
                    center_y + i < height &&
                    ind1 >= 0 && ind1 < myColors.Length)
                {
                    if (radius - j >= 0 && radius - j < array_sin[i] * radius)
                    {
                        if (r_c > radius * radius * 0.8f)
                        {
                            myColors[ind1] = Color.Lerp(OMA01root.color_sel, myColors[ind1], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);

                            countmp++;
                        }
                        else
                        {
                            myColors[ind1] = OMA01root.color_sel;
                        }
                    }
                }

                int ind2 = (center_x - (radius - j)) + (i + center_y) * width;

                if (center_x - (radius - j) >= 0 &&
                    center_y + i < height &&
                    ind2 >= 0 && ind2 < myColors.Length)
                {
                    if (radius - j >= 0 && radius - j < array_sin[i] * radius)
                    {
                        if (r_c > radius * radius * 0.8f)
                        {
                            myColors[ind2] = Color.Lerp(OMA01root.color_sel, myColors[ind2], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);

                            countmp++;
                        }
                        else
                        {
                            myColors[ind2] = OMA01root.color_sel;
                        }
                    }
                }

                int ind3 = (center_x - (radius - j)) + (-i + center_y) * width;

                if (center_x - (radius - j) >= 0 &&
                    center_y - i >= 0 &&
                    ind3 >= 0 && ind3 < myColors.Length)
                {
                    if (radius - j >= 0 && radius - j < array_sin[i] * radius)
                    {
                        if (r_c > radius * radius * 0.8f)
                        {
                            myColors[ind3] = Color.Lerp(OMA01root.color_sel, myColors[ind3], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);

                            countmp++;
                        }
                        else
                        {
                            myColors[ind3] = OMA01root.color_sel;
                        }
                    }
                }

                int ind4 = (center_x + (radius - j)) + (-i + center_y) * width;

                if (center_x + (radius - j) < width &&
                    center_y - i >= 0 &&
                    ind4 >= 0 && ind4 < myColors.Length)
                {
                    if (radius - j >= 0 && radius - j < array_sin[i] * radius)
                    {
                        if (r_c > radius * radius * 0.8f)
                        {
                            myColors[ind4] = Color.Lerp(OMA01root.color_sel, myColors[ind4], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);

                            countmp++;
                        }
                        else
                        {
                            myColors[ind4] = OMA01root.color_sel;
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region BaseMethods
    private float GetXvalue(float x)
    {
        // Same as floor(x + width / 2): with width 400, x = 10.7 gives 210.
        return Mathf.FloorToInt((0.5f + x / width) * width);
    }
    private float GetYvalue(float y)
    {
        return Mathf.FloorToInt((0.5f + y / height) * height);
    }

    /// <summary>
    /// First T on go or its nearest ancestor, or null.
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

    /// <summary>
    /// True if any instance in list_com, this one included, owns a stroke.
    /// </summary>
    bool CalcAllComIsPaiting()
    {
        bool is_paited = false;
        for (int i = 0; i < list_com.Length; i++)
        {
            PainterImageSprite pimh = (PainterImageSprite)list_com[i];
            is_paited = is_paited || pimh.is_paiting;
        }

        return is_paited;
    }

    void SetXYDefault()
    {
        x_max = index_limit;
        x_min = index_limit;
        y_max = index_limit;
        y_min = index_limit;
    }

    /// <summary>
    /// Applies DrawCircle's core-or-blended-edge rule to one pixel; r and c must lie within
    /// 0..radius to index powrs.
    /// </summary>
    void SetTransportHalf(int r, int c, int index_)
    {
        r_c = powrs[r] + powrs[c];

        if (r_c > radius * radius * 0.8f)
        {
            myColors[index_] = Color.Lerp(OMA01root.color_sel, myColors[index_], (0.9f - (radius * radius - r_c) / (radius * radius)) * 1.1f);
        }
        else
        {
            myColors[index_] = OMA01root.color_sel;
        }
    }

    //高斯衰减
    private float GaussFalloff(float distance, float inRadius)
    {
        // 360 raised to −(distance/inRadius)^2.5 − 0.01: about 0.943 at distance 0 and 0.0026 at
        // distance equal to inRadius.
        return Mathf.Clamp01(Mathf.Pow(360.0f, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
    }

    #endregion
}
