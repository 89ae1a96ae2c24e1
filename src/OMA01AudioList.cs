/*
 * Awake publishes the inspector clip list and this object's AudioSource through static fields, so
 * other scripts can play effects by clip index.
 */
using UnityEngine;
using System.Collections.Generic;

public class OMA01AudioList : MonoBehaviour
{
    public List<AudioClip> list_clips;
    public static List<AudioClip> clips;

    public AudioSource audio_source;
    public static  AudioSource ads;

    // Use this for initialization
    void Awake()
    {
        audio_source = GetComponent<AudioSource>();
        clips = list_clips;
        ads = audio_source;
    }
}
