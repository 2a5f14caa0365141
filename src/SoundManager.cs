/*
 * Lazily created audio hub that survives scene loads: the first read of Instance instantiates the
 * SoundManager prefab from Resources, and every static helper goes through Instance, so any call
 * creates it. Effects play as one-shots on sourceSound and music loops on sourceMusic; the mute
 * properties read and write those sources' mute flags.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region Singleton
    private static object _lock = new object();
    private static SoundManager _instance;
    public static SoundManager Instance
    {

        get
        {
            // If the prefab is missing, _instance stays null, the helpers do nothing, and every
            // later read tries the load again.
            lock (_lock)
            {
                if (_instance == null)
                {

                    GameObject prefab = (GameObject)Resources.Load("SoundManager");
                    if (prefab != null)
                    {
                        GameObject obj = Instantiate(prefab);
                        if (obj != null)
                        {
                            _instance = obj.GetComponent<SoundManager>();
                            // DontDestroyOnLoad keeps the one instance, with its playing music and
                            // mute flags, across scene loads.
                            DontDestroyOnLoad(_instance.gameObject);
                        }
                        
                    }

                }

                return _instance;
            }
        }
    }
    #endregion
    public AudioSource sourceSound;
    public AudioSource sourceMusic;
    public AudioClip introSound;
    public AudioClip clap;
    public AudioClip clickBtnSound;
    public AudioClip hit;
    

    public AudioClip[] bgSounds;
	// Use this for initialization
	void Start () {
	    reloadFromSettings();
        
    }

    public static void reloadFromSettings()
    {
    }

    public void onClickBtnSystem()
    {
        playOneShotClick();
    }

    public static bool mutedMusic
    {
        get
        {
            if (Instance != null)
            {
                return Instance.sourceMusic.mute;
               
            }
            // With no instance, music counts as muted.
            return true;
        }
        set
        {
            if (Instance != null)
            {
                Instance.sourceMusic.mute = value;
            }
        }
    }

    public static bool mutedSound
    {
        get
        {
            if (Instance != null)
            {
                return Instance.sourceSound.mute;

            }
            return true;
        }
        set
        {
            if (Instance != null)
            {
                Instance.sourceSound.mute = value;
            }
        }
    }

    public static void playOneShot(AudioClip sound)
    {
        if (Instance != null)
        {
            Instance.sourceSound.PlayOneShot(sound);
        }
    }

    public static void playOneShotClick()
    {
        if (Instance != null)
        {
            playOneShot(Instance.clickBtnSound);
        }
    }

    public static void playIntro()
    {
        if (Instance != null)
        {
            // The intro starts only when nothing is playing, so re-entering the start scene does
            // not restart the current track.
            if (!Instance.sourceMusic.isPlaying)
            {
                playMusic(Instance.introSound);
            }
        }
    }

    public static void playBgRandom()
    {
        if (Instance != null)
        {
            // Range with int arguments excludes 5, giving 0 to 4; with three bgSounds, indexes 3
            // and 4 fall back to the intro.
            int index = Random.Range(0, 5);
            if (index < Instance.bgSounds.Length)
            {
                playMusic(Instance.bgSounds[index]);
            }
            else
            {
                playMusic(Instance.introSound);
            }
        }
    }

    public static void playMusic(AudioClip sound)
    {
        if (Instance != null)
        {

            // Each call replaces the clip and restarts playback with looping on.
            Instance.sourceMusic.loop = true;
            Instance.sourceMusic.clip = sound;
            Instance.sourceMusic.Play();
        }
    }

    public static void stopMusic()
    {
        if (Instance != null)
        {
            Instance.sourceMusic.Stop();
        }
    }


}
