/*
 * Handles the three home-screen game buttons. Each records the chosen game in
 * OMA01root.index_game, plays the click clip at the effect volume and loads the loading scene
 * after a 0.2 second delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OMAG01HOME : MonoBehaviour
{
    public void BtnQQB()
    {
        OMA01root.index_game = 1;
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[0], OMA01root.GetComBtnVolumn());
        StartCoroutine(LoadLoadScene(0.2f));        
    }

    public void BtnZXT()
    {
        OMA01root.index_game = 2;
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[0], OMA01root.GetComBtnVolumn());
        StartCoroutine(LoadLoadScene(0.2f));
    }

    public void BtnHX()
    {
        OMA01root.index_game = 3;
        OMA01AudioList.ads.PlayOneShot(OMA01AudioList.clips[0], OMA01root.GetComBtnVolumn());
        StartCoroutine(LoadLoadScene(0.2f));       
    }

    /// <summary>
    /// Waits f seconds of scaled time, then switches scenes.
    /// </summary>
    IEnumerator LoadLoadScene(float f)
    {
        yield return new WaitForSeconds(f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(OMA01root.level_load);
    }
}
