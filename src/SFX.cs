/*
 * Holds a static instance whose Awake builds a name-to-clip table from the sfxs list, so play can
 * fire one-shot clips by name. A later entry with a repeated name replaces the earlier one, and an
 * unknown name throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

[RequireComponent(typeof(AudioSource))]
public class SFX : MonoBehaviour
{
    public static SFX instance;
    AudioSource source;
    public Dictionary<string, AudioClip> lookup;

    public static void play(string sfx, float volume)
    {
        instance.source.PlayOneShot(instance.lookup[sfx], volume);
    }

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
        lookup = new Dictionary<string, AudioClip>();
        foreach(var sfx in sfxs)
        {
            lookup[sfx.name] = sfx.clip;
        }
    }

    [Serializable]
    public class SFXClip
    {
        public string name;
        public AudioClip clip;
    }

    public List<SFXClip> sfxs;

    // Update is called once per frame
    void Update()
    {
        
    }
}
