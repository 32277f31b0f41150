/*
 * One configurable audio clip that gets its own AudioSource at runtime.
 */
using System;
using UnityEngine;


[Serializable]
public class Sound {

    /// <summary>
    /// Derived from the clip, so it throws if no clip is assigned.
    /// </summary>
    public string name       { get { return clip.name; } }
    public AudioClip clip;
    [Range(0f, 1f)]
    public float     volume  = 1f;
    public bool      loop;
    
    private AudioSource source;

    /// <summary>
    /// Copies clip, volume and loop at attach time; later changes to these fields do not reach the
    /// source.
    /// </summary>
    public void AddSource(AudioSource s) {
        s.playOnAwake = false;
        source        = s;
        source.clip   = clip;
        source.volume = volume;
        source.loop = loop;
    }

    public void Play() {
        // Does nothing until AddSource has run.
        if (source == null) return;
        source.Play();
    }

    public void Stop() {
        if (source == null) return;
        source.Stop();
    }
        
    public void Pause()
    {
        if (source == null) return;
        source.Pause();
    }
}
