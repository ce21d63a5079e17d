/*
 * Plays sound effects and looping background music through two AudioSources on one persistent
 * object, which is created on first use. Clips are loaded by enum name from Resources/Sound, so
 * the enum member names must match the file names. Both public calls check the player's SoundOpen
 * setting first.
 */
using UnityEngine;

/// <summary>
/// 音效与背景音乐，声音文件在Resources/Sound下；玩家关闭声音(SoundOpen == 1)时静音
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum SoundType
    {
        rotate,
        join,
        award,
        put,
        photo,
        openWindow,
        getitem,
        game_over,
        bomb,
    }

    public enum BGType
    {
        none,
        outBG,
        inBG,
    }

    private static SoundManager instance;

    private AudioSource bgSource;
    private AudioSource effectSource;

    private static SoundManager Instance
    {
        get
        {
            // Created lazily and kept across scene loads; bgSource loops the music and
            // effectSource plays one-shots.
            if (instance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
                instance.bgSource = go.AddComponent<AudioSource>();
                instance.bgSource.loop = true;
                instance.effectSource = go.AddComponent<AudioSource>();
            }
            return instance;
        }
    }

    private static bool IsMute
    {
        get { return Player.instance.SoundOpen == 1; }
    }

    public static void Play(SoundType type)
    {
        if (IsMute)
        {
            return;
        }
        // PlayOneShot lets several effects overlap on the one source.
        Instance.effectSource.PlayOneShot(GetClip(type.ToString()));
    }

    public static void ChangeBGSound(BGType type)
    {
        AudioSource source = Instance.bgSource;
        // A none type or mute gives no clip, and that path stops the music and clears it.
        AudioClip clip = type == BGType.none || IsMute ? null : GetClip(type.ToString());
        if (clip == null)
        {
            source.Stop();
            source.clip = null;
            return;
        }
        // Restarts only when the clip changed or playback has stopped, so asking again for the
        // current music does not restart it.
        if (source.clip != clip || !source.isPlaying)
        {
            source.clip = clip;
            source.Play();
        }
    }

    private static AudioClip GetClip(string name)
    {
        return Resources.Load<AudioClip>("Sound/" + name);
    }
}
