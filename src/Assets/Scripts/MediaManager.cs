/*
 * Plays background music and sound effects and spawns particle effects. Awake publishes the
 * instance, keeps the object across scene loads and adds two AudioSources: one looping the bgm
 * clip, and one for one-shot effects. Each effect is loaded by name from Audio/ every time it
 * plays, and only while GameOptionState.isAudio is set. SetBGM starts the music only if it is not
 * already playing.
 */
using UnityEngine;

/// <summary>
/// 声音与特效，挂在 Prefabs/AudioManager 上，跨场景保留
/// </summary>
public class MediaManager : MonoBehaviour
{
    public static MediaManager instance { get; private set; }

    private AudioSource bgm_source;
    private AudioSource se_source;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        bgm_source = gameObject.AddComponent<AudioSource>();
        bgm_source.clip = Resources.Load("Audio/bgm", typeof(AudioClip)) as AudioClip;
        bgm_source.loop = true;
        se_source = gameObject.AddComponent<AudioSource>();
    }

    public void PlayAudio(string audio_name)
    {
        if (GameOptionState.isAudio)
        {
            se_source.PlayOneShot(Resources.Load("Audio/" + audio_name, typeof(AudioClip)) as AudioClip);
        }
    }

    public void PlayShootAudio()
    {
        PlayAudio("shoot");
    }

    public void PlayLaserAudio()
    {
        PlayAudio("laser");
    }

    public void SetBGM(bool on)
    {
        if (on && !bgm_source.isPlaying)
        {
            bgm_source.Play();
        }
        else if (!on)
        {
            bgm_source.Stop();
        }
    }

    public Transform ShowParticle(string path, Vector3 pos)
    {
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        go.transform.position = pos;
        return go.transform;
    }

    public void ShowShootParticle(Vector3 pos)
    {
        // The shoot effect is destroyed one second after it appears.
        Destroy(ShowParticle("effect/shoot_effect", pos).gameObject, 1f);
    }
}
