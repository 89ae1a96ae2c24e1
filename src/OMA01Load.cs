using UnityEngine;
using UnityEngine.SceneManagement;

public class OMA01Load : MonoBehaviour
{
    /// <summary>
    /// Opens the mini-game that the home menu picked through index_game.
    /// </summary>
    void Start()
    {
        switch (OMA01root.index_game)
        {
            case 1:
                SceneManager.LoadScene(OMA01root.level_qqb);
                break;
            case 2:
                SceneManager.LoadScene(OMA01root.level_zxt);
                break;
            case 3:
                SceneManager.LoadScene(OMA01root.level_hx);
                break;
        }
    }
}
