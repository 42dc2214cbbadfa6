/*
 * Lazily created singleton that plays background music and sound effects. Its constructor makes
 * sure an AudioListener exists and creates a persistent object carrying the looping music
 * AudioSource and a coroutine host, since SoundManager itself is not a MonoBehaviour. Effects are
 * cached in m_lstSound, one SoundRefection per sound id, so repeated plays reuse the same
 * AudioSource, and a ChangeState coroutine clears m_bPlaying once a one-shot clip's length has
 * passed. Both on/off switches persist in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SoundRefection
{
    public int m_dwSoundID;
    public AudioSource m_asSound;
    public bool m_bPlaying;
    public float m_fClipLength;
    /// <summary>
    /// Kept so that a replay can stop the previous timer before starting a new one.
    /// </summary>
    public IEnumerator m_ieTimer;
}

// 音效计时协程的宿主：Unity 不能 AddComponent 基类 MonoBehaviour
public class SoundCoroutineHost : MonoBehaviour { }

public class SoundManager
{
    private List<SoundRefection> m_lstSound = new List<SoundRefection>();
    private AudioSource m_asBGMusic;
    private MonoBehaviour m_mono;

    public SoundManager()
    {
        if(Object.FindObjectOfType<AudioListener>() == null)
        {
            GameObject listenerObj = new GameObject("AudioListener");
            Object.DontDestroyOnLoad(listenerObj);
            listenerObj.AddComponent<AudioListener>();
            UnityEngine.AudioListener.volume = 1;
        }
        GameObject obj = new GameObject("BackGroundMusic");
        Object.DontDestroyOnLoad(obj);
        m_asBGMusic = obj.AddComponent<AudioSource>();
        m_asBGMusic.loop = true;        
        m_mono = obj.AddComponent<SoundCoroutineHost>();
    }

    #region 单例
    private static SoundManager m_instance = null;
    public static SoundManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SoundManager();
            }
            return m_instance;
        }
    }
    #endregion

    public bool OpenBGMusic
    {
        get
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so music counts as off until the
            // setter stores true.
            return System.Convert.ToBoolean(PlayerPrefs.GetInt("OpenBGMusic"));
        }
        set
        {
            m_asBGMusic.volume = value ? 1 : 0;
            PlayerPrefs.SetInt("OpenBGMusic", System.Convert.ToInt32(value));
        }
    }

    public bool OpenSoundEffect
    {
        get
        {
            return System.Convert.ToBoolean(PlayerPrefs.GetInt("OpenSoundEffect"));
        }
        set
        {
            PlayerPrefs.SetInt("OpenSoundEffect", System.Convert.ToInt32(value));
        }
    }

    private void OnChangeMusicLock()
    {

    }

    public void PlayBGMusic(int bgID)
    {
        // When music is off nothing changes, and a track already playing keeps playing.
        if (!OpenBGMusic) return;

        if (m_asBGMusic.isPlaying)
        {
            m_asBGMusic.Stop();
        }
        m_asBGMusic.clip = CoreStaticDataManager.instance.GetResourcesAudioById(bgID);
        m_asBGMusic.Play();
    }

    public void StopBGMusic()
    {
        m_asBGMusic.Stop();
    }

    public void PlaySound(int soundID)
    {
        if (!OpenSoundEffect) return;
        if (soundID == 0) return;

        int index = -1;

        // The backward scan drops entries whose AudioSource was destroyed, for example by a scene
        // load, since these objects are not marked DontDestroyOnLoad; it stops at the first match,
        // so older entries are not checked on that call.
        for (int i = m_lstSound.Count - 1; i >= 0; i--)
        {
            if (!m_lstSound[i].m_asSound)
            {
                m_lstSound.RemoveAt(i);
                continue;
            }
            if (m_lstSound[i].m_dwSoundID == soundID)
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {
            // A clip still playing restarts from the beginning, and its old timer is stopped so it
            // cannot clear m_bPlaying early.
            if (m_lstSound[index].m_bPlaying)
            {
                m_lstSound[index].m_asSound.Stop();
                m_mono.StopCoroutine(m_lstSound[index].m_ieTimer);
            }
            // loop is reset because PlayLoopSound may have made this entry loop.
            m_lstSound[index].m_asSound.loop = false;
            m_lstSound[index].m_asSound.Play();
            m_lstSound[index].m_bPlaying = true;
            m_lstSound[index].m_ieTimer = ChangeState(m_lstSound[index].m_fClipLength, m_lstSound[index]);
            m_mono.StartCoroutine(m_lstSound[index].m_ieTimer);
        }
        else
        {
            SoundRefection SRef = new SoundRefection();
            SRef.m_dwSoundID = soundID;
            SRef.m_bPlaying = true;
            GameObject _obj = new GameObject("Sound_" + soundID);
            SRef.m_asSound = _obj.AddComponent<AudioSource>();
            SRef.m_asSound.loop = false;
            // New one-shot sources play at half volume, while PlayLoopSound leaves its sources at
            // the default.
            SRef.m_asSound.volume = 0.5f;
            SRef.m_asSound.clip = CoreStaticDataManager.instance.GetResourcesAudioById(soundID);
            SRef.m_fClipLength = SRef.m_asSound.clip.length;
            SRef.m_asSound.Play();
            SRef.m_ieTimer = ChangeState(SRef.m_fClipLength, SRef);
            m_mono.StartCoroutine(SRef.m_ieTimer);
            m_lstSound.Add(SRef);
        }
    }

    /// <summary>
    /// Plays through the caller's AudioSource at 0.8 volume without caching it or starting a timer,
    /// so m_lstSound never tracks it.
    /// </summary>
    public void PlaySound(int soundID, AudioSource aSource)
    {
        if (!OpenSoundEffect) return;
        if (soundID == 0) return;

        SoundRefection SRef = new SoundRefection();
        SRef.m_dwSoundID = soundID;
        SRef.m_bPlaying = true;
        SRef.m_asSound = aSource;
        SRef.m_asSound.loop = false;
        SRef.m_asSound.volume = 0.8f;
        SRef.m_asSound.clip = CoreStaticDataManager.instance.GetResourcesAudioById(soundID);
        SRef.m_fClipLength = SRef.m_asSound.clip.length;
        SRef.m_asSound.Play();
    }

    public void PlayLoopSound(int soundID)
    {
        if (!OpenSoundEffect) return;

        int index = -1;

        for (int i = m_lstSound.Count - 1; i >= 0; i--)
        {
            if (!m_lstSound[i].m_asSound)
            {
                m_lstSound.RemoveAt(i);
                continue;
            }
            if (m_lstSound[i].m_dwSoundID == soundID)
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {
            // An entry already marked playing is left alone; loop entries have no timer, so
            // m_bPlaying stays true until StopLoopSound.
            if (!m_lstSound[index].m_bPlaying)
            {
                m_lstSound[index].m_asSound.loop = true;
                m_lstSound[index].m_asSound.Play();
                m_lstSound[index].m_bPlaying = true;
            }
        }
        else
        {
            SoundRefection SRef = new SoundRefection();
            SRef.m_dwSoundID = soundID;
            SRef.m_bPlaying = true;
            GameObject _obj = new GameObject("Sound_" + soundID);
            SRef.m_asSound = _obj.AddComponent<AudioSource>();
            SRef.m_asSound.loop = true;
            SRef.m_asSound.clip = CoreStaticDataManager.instance.GetResourcesAudioById(soundID);
            SRef.m_fClipLength = SRef.m_asSound.clip.length;
            SRef.m_asSound.Play();
            m_lstSound.Add(SRef);
        }
    }

    public void StopLoopSound(int soundID)
    {
        int index = -1;

        // This forward scan skips destroyed sources without removing them.
        for (int i = 0; i < m_lstSound.Count; i++)
        {
            if (m_lstSound[i].m_dwSoundID == soundID && m_lstSound[i].m_asSound)
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {
            if (m_lstSound[index].m_bPlaying)
            {
                // Only an entry marked playing is stopped, and it stays in the list for the next
                // PlayLoopSound or PlaySound.
                m_lstSound[index].m_bPlaying = false;
                m_lstSound[index].m_asSound.Stop();
            }
        }
    }

    /// <summary>
    /// Waits the clip length in scaled time; sRef.m_bPlaying is cleared unless the coroutine was
    /// stopped first.
    /// </summary>
    private IEnumerator ChangeState(float time, SoundRefection sRef)
    {
        yield return new WaitForSeconds(time);
        sRef.m_bPlaying = false;
    }

    public void NormalBtnSound()
    {
        // Button sounds are skipped until CoreStaticDataManager.m_bInited is true, since PlaySound
        // looks up clips through that manager.
        if (!CoreStaticDataManager.m_bInited) return;
        PlaySound(100005);
    }

    public void BackBtnSound()
    {
        if (!CoreStaticDataManager.m_bInited) return;
        PlaySound(100006);
    }
}
