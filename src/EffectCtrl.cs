/*
 * Wraps one pooled effect that plays either an Animation or a ParticleSystem and hands itself back
 * to EffectManager on a timer. Start and each OnEnable schedule DestroySelf: after the duration of
 * a non-looping, play-on-awake particle system, otherwise after the Animation clip's length.
 * OnDisable cancels that timer, clears isUse and releases any attached bullet through
 * BullteManager.
 */
using UnityEngine;

public class EffectCtrl : MonoBehaviour
{
    public uint id;
    public Transform thisT;
    public AnimationParameter animParamter;
    public Transform movePos;
    private bool m_isUse;
    private float _timeAtLastFrame;
    private Animation m_Anim;
    private float _deltaTime;
    [HideInInspector]
    public bool ignoreTimeScale;
    [HideInInspector]
    public float simulateSpeed = 1;
    public BullteCtrl bullteCtrl;

    private ParticleSystem m_particleSystem;

    public bool isUse
    {
        get { return m_isUse; }
    }

    /// <summary>
    /// Looks up the ParticleSystem on first access and caches it; the value stays null if there is
    /// none.
    /// </summary>
    public ParticleSystem thisParticleSystem
    {
        get
        {
            if (m_particleSystem == null)
            {
                m_particleSystem = GetComponent<ParticleSystem>();
            }
            return m_particleSystem;
        }
    }

    void Awake()
    {
        ignoreTimeScale = false;
        thisT = transform;
        simulateSpeed = 1;
        _timeAtLastFrame = Time.realtimeSinceStartup;
        m_Anim = gameObject.GetComponent<Animation>();
    }

    public void Start()
    {
        if (thisParticleSystem != null && thisParticleSystem.loop == false && thisParticleSystem.playOnAwake)
        {
            Invoke("DestroySelf", thisParticleSystem.duration);
        }
        else if (m_Anim != null)
            Invoke("DestroySelf", m_Anim.clip.length);
    }

    public void IgnoreTimeScalePlayEffect(float _simulateSpeed)
    {
        ignoreTimeScale = true;
        simulateSpeed = _simulateSpeed;
    }

    /// <summary>
    /// An Animation takes precedence over a particle system. Stop followed by Play(true) restarts
    /// the particles from the beginning, child systems included.
    /// </summary>
    public void PlayEffect()
    {
        m_isUse = true;
        if (m_Anim != null)
        {
            m_Anim.Play();
        }
        else if (thisParticleSystem != null)
        {
            thisParticleSystem.Stop();
            thisParticleSystem.Play(true);
        }
    }

    public void DestroySelf()
    {
        // Detaches the effect from any parent before returning it to the pool.
        if (thisT.parent != null)
            thisT.parent = null;
        EffectManager.instance.DestoryEffect(this);
    }

    void OnEnable()
    {
        if (thisParticleSystem != null && thisParticleSystem.loop == false && thisParticleSystem.playOnAwake)
        {
            Invoke("DestroySelf", thisParticleSystem.duration);
        }
        else if (m_Anim != null)
            Invoke("DestroySelf", m_Anim.clip.length);
    }

    void OnDisable()
    {
        m_isUse = false;
        CancelInvoke();
        if (bullteCtrl != null)
        {
            BullteManager.DestroyOnlyBullte(bullteCtrl);
        }
    }

}
