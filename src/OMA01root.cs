/*
 * Keeps one root object alive across scenes. It holds scene names, screen-layout values and the
 * music source, and each frame it syncs music and effect playback with the bgm_ctrl and com_ctrl
 * PlayerPrefs switches. Scene scripts that read is_width or f_width_adjust need this Awake to have
 * run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using UnityEngine.UI;

public class OMA01root : MonoBehaviour
{
    public static string level_home = "OMA_01_HOME";
    public static string level_load = "OMA01Load";
    public static string level_qqb = "OMA_01_GAME_1";
    public static string level_zxt = "OMA_01_GAME_2";    
    public static string level_hx = "OMA_01_GAME_3";

    public static float canvas_width;
    public static float canvas_height;
    public static float screen_ratio;
    public static bool is_width;
    public static float f_width_adjust;

    public static Color color_sel;

    void Awake()
    {
        // When a later scene brings another copy, that copy destroys itself if a different object
        // named root exists. The first instance and its statics stay in place.
        if (GameObject.Find("root") != null && GameObject.Find("root") != gameObject)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        canvas_height = FindObjectOfType<CanvasScaler>().referenceResolution.y;
        screen_ratio = (float)Screen.width / Screen.height;
        is_width = screen_ratio > 4f / 3f;
        canvas_width = screen_ratio * canvas_height;
        color_sel = Color.white;
        // Example: with a 768-high reference and a 16:9 screen, canvas_width ≈ 1365.3 and
        // f_width_adjust = (1365.3 − 998.4) × 0.15 ≈ 55.
        f_width_adjust = (canvas_width - canvas_height * 1.3f) * 0.15f;
        ads = GetComponent<AudioSource>();
    }

    void Start()
    {

    }

    void Update()
    {
        // Volume serves as the on/off state. A value of 1 plays the source only if it was muted,
        // and 0 stops it only if it was at full volume. Other values or a missing key leave
        // playback alone.
        if (PlayerPrefs.HasKey("bgm_ctrl"))
        {
            if (PlayerPrefs.GetInt("bgm_ctrl") == 1)
            {
                if (ads.volume == 0)
                {
                    ads.volume = 1;
                    ads.Play();
                }
            }
            else if (PlayerPrefs.GetInt("bgm_ctrl") == 0)
            {
                if (ads.volume == 1)
                {
                    ads.volume = 0;
                    ads.Stop();
                }
            }
        }

        if (PlayerPrefs.HasKey("com_ctrl"))
        {
            if (PlayerPrefs.GetInt("com_ctrl") == 1)
            {
                // Once com_ctrl exists, this needs OMA01AudioList's Awake to have set its static
                // source.
                if (OMA01AudioList.ads.volume == 0)
                {
                    OMA01AudioList.ads.volume = 1;
                    OMA01AudioList.ads.Play();
                }
            }
            else if (PlayerPrefs.GetInt("com_ctrl") == 0)
            {
                if (OMA01AudioList.ads.volume == 1)
                {
                    OMA01AudioList.ads.volume = 0;
                    OMA01AudioList.ads.Stop();
                }
            }
        }
    }

    public static bool is_open;
    public static bool is_open_anime_finish;

    public static int index_game;

    public static float GetComBtnVolumn()
    {
        float f = 1;
        // A missing key counts as on, so effects play at volume 1 until the switch is set to
        // something else.
        if (PlayerPrefs.HasKey("com_ctrl") && PlayerPrefs.GetInt("com_ctrl") != 1)
        {
            f = 0;
        }
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^" + f);
        return f;
    }

    public static AudioSource ads;
}
