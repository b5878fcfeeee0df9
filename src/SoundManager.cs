/*
 * Singleton that loads every AudioClip under the Sounds resources folder into a name-keyed table
 * and plays them: effects and ambient loops go through this object's own AudioSource, while
 * background music goes through the AudioSource on the scene object named Camera. LoadSounds must
 * run before the effect and ambient calls, which return silently until then. Mute state comes from
 * OptionManager, applied to effects at Start and to music each time PlayBGM starts a track.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    private static volatile SoundManager instance;
    private AudioSource bgmsrc;
    private Dictionary<string, AudioClip> soundLocalRes = new Dictionary<string, AudioClip>();
    
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // When none exists, the SoundManager prefab is instantiated from Resources and a
                // SoundManager component is added to the copy.
                instance = (SoundManager)GameObject.FindObjectOfType(typeof(SoundManager));
                if (instance == null)
                {
                    // Prefabs 폴더 밑 로딩데이터 경로
                    UnityEngine.Object pb = Resources.Load("Prefab/SoundManager");
                    GameObject go = (GameObject)UnityEngine.Object.Instantiate(pb);
                    instance = go.AddComponent(typeof(SoundManager)) as SoundManager;
                }
            }
            return instance;

        }
    }

    void Start()
    {
        DontDestroyOnLoad(this);
        ApplySFXOption();
    }

    void Awake()
    {
    }

    void OnApplicationQuit()
    {
        instance = null;
    }

    public void LoadSounds()
    {
        // Loads only once; clip names are the keys, so two clips with the same name under Sounds
        // make Add throw.
        if (soundLocalRes.Count > 0)
        {
            Debug.Log("Sound source is already loaded");
            return;
        }

        UnityEngine.Object[] sounds = Resources.LoadAll("Sounds", typeof(AudioClip));
        foreach (UnityEngine.Object sound in sounds)
        {
            soundLocalRes.Add(sound.name, (AudioClip)sound);
        }

    }

    public void Play_Effect_Sound(string name, bool bLoop = false)
    {
        if (soundLocalRes.Count == 0)
        {
            return;
        }

        // name must be a loaded clip name; the dictionary indexer throws KeyNotFoundException for
        // any other.
        AudioClip sound = soundLocalRes[name];

        if (sound != null)
        {
            // Looping replaces whatever clip the shared source is playing, such as an ambient
            // loop; one-shot playback layers on top of it.
            if (bLoop)
            {
                GetComponent<AudioSource>().clip = sound;
                GetComponent<AudioSource>().loop = true;
                GetComponent<AudioSource>().Play();
            }
            else
                GetComponent<AudioSource>().PlayOneShot(sound);
        }
        else
        {
            Debug.Log("Sound source is NULL!!!");
        }

    }

    public void PlayAmbient(string name)
    {
        if (soundLocalRes.Count == 0)
        {
            return;
        }

        AudioClip sound = soundLocalRes[name];

        if (sound != null)
        {
            GetComponent<AudioSource>().clip = sound;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            Debug.Log("Sound source is NULL!!!");
        }

    }

    public void StopAmbient()
    {
        GetComponent<AudioSource>().Stop();
    }

    public void PlayBGM(string name, float volumeScale = 1.0f)
    {
        AudioClip sound = soundLocalRes[name];
        if (sound)
        {
            // The music source is looked up only here, so StopBGM, OffBGM and OnBGM work only
            // after PlayBGM has found it.
            bgmsrc = GameObject.Find("Camera").GetComponent<AudioSource>();
            bgmsrc.clip = sound;
            bgmsrc.volume = volumeScale;
            bgmsrc.loop = true;
            bgmsrc.Play();
            //BGM 옵션 적용        
            ApplyBGMOption();
        }
    }

    public void StopBGM()
    {
        bgmsrc.Stop();
    }

    enum Fade
    {
        In,
        Out
    }

    public void FadeIn(float time)
    {
        StartCoroutine(FadeAudio(time, Fade.In));
    }

    public void FadeOut(float time)
    {
        StartCoroutine(FadeAudio(time, Fade.Out));
    }

    /// <summary>
    /// Fades this object's AudioSource, not the music source, from 0 to 1 or 1 to 0: each pass adds
    /// step times deltaTime to i, so with timer 2 i grows by half of each frame's deltaTime and
    /// Lerp reaches the end value once i reaches 1.
    /// </summary>
    IEnumerator FadeAudio(float timer, Fade fadeType)
    {
        float start = fadeType == Fade.In ? 0.0f : 1.0f;
        float end = fadeType == Fade.In ? 1.0f : 0.0f;
        float i = 0.0f;
        float step = 1.0f / timer;

        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            GetComponent<AudioSource>().volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    public void OffBGM()
    {
        bgmsrc.mute = true;
    }

    public void OnBGM()
    {
        bgmsrc.mute = false;
    }

    public void OnSFX()
    {
        GetComponent<AudioSource>().mute = false;
    }

    public void OffSFX()
    {
        GetComponent<AudioSource>().mute = true;
    }

    public void ApplyBGMOption()
    {
        if (OptionManager.Instance)
        {
            // Mutes only when the option value is 0; any other value leaves the mute state as it
            // is, so this never unmutes.
            if (OptionManager.Instance.GetBGMOption() == 0)
            {
                Instance.OffBGM();
            }
        }
    }
    public void ApplySFXOption()
    {
        if (OptionManager.Instance)
        {
            if (OptionManager.Instance.GetSFXOption() == 0)
            {
                Instance.OffSFX();
            }

        }
    }

}
