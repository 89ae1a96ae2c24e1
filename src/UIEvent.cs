/*
 * Button handler that waits 0.2 seconds, then loads the scene given by OMA01root.level_home.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIEvent : MonoBehaviour {

	public void BtnY()
    {
        StartCoroutine(load());

    }
    IEnumerator load()
    {
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene(OMA01root.level_home);
    }
}
