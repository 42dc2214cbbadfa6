/*
 * Builds a settings panel that switches background music and sound effects on or off, plus close
 * and exit buttons. The constructor instantiates the prefab once and binds each button to a
 * private handler. ShowUp plays the scale effect and then Init reads the two SoundManager flags,
 * placing each toggle knob at x=260 when on and x=160 when off, with the matching background
 * sprite. CtrlMusic and CtrlSound flip a local copy of the flag, tween the knob, swap the sprite
 * and write the new value back to SoundManager. Hide only deactivates the object, so the same
 * instance is reused on the next ShowUp.
 */
using UnityEngine;
using System.Timers;

public class SettingUI  {
    
    GameObject m_thisObj;
    UIItemManager m_uiItemManager;

    /// <summary>
    /// Local copies of SoundManager.OpenBGMusic and OpenSoundEffect. Init refreshes them on every
    /// ShowUp, and the toggle handlers branch on them, so they must always match the knob
    /// positions.
    /// </summary>
    bool m_isMusic;
    bool m_isSound;

    public SettingUI()
    {
        // Instantiates the prefab as a child of the scene object named "UI Root". Each new
        // SettingUI creates another copy, so a single instance is meant to be kept and reused.
        m_thisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/Mainscene/SettingUI"));
        m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();
        // Assigning an EventDelegate through the UIItemManager indexer binds a click handler to
        // the named button.
        m_uiItemManager["Btn_Close"] = new EventDelegate(() =>
        {
            Close();
        });
        m_uiItemManager["Btn_Exit"] = new EventDelegate(() =>
        {
            Exit();
        });
        m_uiItemManager["Btn_Music"] = new EventDelegate(() =>
        {
            CtrlMusic();
        });
        m_uiItemManager["Btn_Sound"] = new EventDelegate(() =>
        {
            CtrlSound();
        });
    }
    public void ShowUp()
    {
        UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
        // Init runs on every show, so the knobs reflect the current SoundManager state even if it
        // was changed while the panel was hidden.
        Init();
    }
    public void Hide()
    {
        m_thisObj.SetActive(false);
    }
    void Init()
    {
        m_isMusic = SoundManager.instance.OpenBGMusic;
        m_isSound = SoundManager.instance.OpenSoundEffect;
        // Init places the knob at once, with no tween: x=260 means on and x=160 means off. The
        // toggle handlers tween to these same two positions.
        if(m_isMusic)
        {
            (m_uiItemManager["Obj_MusicBtn"] as GameObject).transform.localPosition = new Vector3(260,0,0);
            m_uiItemManager["Sprite_MusicBg"] = "img_setting_line_on";
        }
        else
        {
            (m_uiItemManager["Obj_MusicBtn"] as GameObject).transform.localPosition = new Vector3(160, 0, 0);
            m_uiItemManager["Sprite_MusicBg"] = "img_setting_line_off";
        }

        if(m_isSound)
        {
            (m_uiItemManager["Obj_SoundBtn"] as GameObject).transform.localPosition = new Vector3(260, 0, 0);
            m_uiItemManager["Sprite_SoundBg"] = "img_setting_line_on";
        }
        else
        {
            (m_uiItemManager["Obj_SoundBtn"] as GameObject).transform.localPosition = new Vector3(160, 0, 0);
            m_uiItemManager["Sprite_SoundBg"] = "img_setting_line_off";
        }
    }
    void Close()
    {
        Hide();
    }
    void Exit()
    {
        IAPController.instance.Exit(null);
    }
    void CtrlMusic()
    {
        // For example, with music on, a press tweens the knob from 260 to 160 over 0.1s, shows the
        // off sprite and clears both the local flag and SoundManager.OpenBGMusic. Updating both
        // together keeps the next press and the next Init consistent.
        if (m_isMusic)
        {
            TweenPosition.Begin((m_uiItemManager["Obj_MusicBtn"] as GameObject), 0.1f, new Vector3(160,0,0));
            m_uiItemManager["Sprite_MusicBg"] = "img_setting_line_off";
            m_isMusic = false;
            SoundManager.instance.OpenBGMusic = false;
        }
        else
        {
            TweenPosition.Begin((m_uiItemManager["Obj_MusicBtn"] as GameObject), 0.1f, new Vector3(260, 0, 0));
            m_uiItemManager["Sprite_MusicBg"] = "img_setting_line_on";
            m_isMusic = true;
            SoundManager.instance.OpenBGMusic = true;
        }
    }
    void CtrlSound()
    {
        // Follows the same pattern as CtrlMusic, but for OpenSoundEffect and the sound knob.
        if (m_isSound)
        {
            TweenPosition.Begin((m_uiItemManager["Obj_SoundBtn"] as GameObject), 0.1f, new Vector3(160, 0, 0));
            m_uiItemManager["Sprite_SoundBg"] = "img_setting_line_off";
            m_isSound = false;
            SoundManager.instance.OpenSoundEffect = false;
        }
        else
        {
            TweenPosition.Begin((m_uiItemManager["Obj_SoundBtn"] as GameObject), 0.1f, new Vector3(260, 0, 0));
            m_uiItemManager["Sprite_SoundBg"] = "img_setting_line_on";
            m_isSound = true;
            SoundManager.instance.OpenSoundEffect = true;
        }
    }
}
