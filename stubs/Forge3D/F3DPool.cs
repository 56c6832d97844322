// Stand-in for Forge3D's F3DPool: the game's sound clips by index, and SpawnAudio, a new object holding a clip for the caller to play.
using System;
using System.Linq;
using UnityEngine;

public class F3DPool : MonoBehaviour, ICloneState
{
    public static F3DPool instance;
    /// <summary>Placeholder clips (1 s each) until the host sets the real ones; the game uses indexes up to 62.</summary>
    public AudioClip[] audioPoolItems = Enumerable.Range(0, 63).Select(i => new AudioClip("audio" + i, 1f)).ToArray();

    void Awake() { instance = this; }

    public AudioSource SpawnAudio(AudioClip clip, Vector3 position, Transform parent)
    {
        var go = new GameObject("Audio " + (clip != null ? clip.name : "none"));
        go.transform.position = position;
        if (parent != null) go.transform.SetParent(parent, true);
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = clip;
        Destroy(go, clip != null && clip.length > 0f ? clip.length : 5f);
        return source;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
