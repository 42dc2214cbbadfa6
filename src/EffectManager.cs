/*
 * Lazy singleton that spawns effect instances by resource ID from the PoolManager pool named
 * "Effect" and returns them to that pool.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
public class EffectManager
{
    private static EffectManager m_instance;
    private static List<EffectCtrl> m_effectPool;
    private EffectManager()
    {
        m_effectPool = new List<EffectCtrl>();
    }
    public static EffectManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EffectManager();
            }
            return m_instance;
        }
    }

    public EffectCtrl GetEffect(int _ID)
    {
        return GetEffect(_ID, null);
    }

    /// <summary>
    /// ID 0 means no effect and returns null without spawning. Other IDs are looked up for a
    /// resource name. A given parent receives the effect at its local origin; a missing EffectCtrl
    /// is logged and null is returned.
    /// </summary>
    public EffectCtrl GetEffect(int _ID, Transform parent)
    {
        if (_ID == 0)
            return null;
        Transform trans = PoolManager.Pools["Effect"].Spawn(CoreStaticDataManager.instance.GetResourceById(_ID).str_ResourceName);
        EffectCtrl effectCtrl = trans.gameObject.GetComponent<EffectCtrl>();
        if (effectCtrl == null)
        {
            Debug.LogError("pool not find effect....");
        }
        if (parent != null && effectCtrl != null)
        {
            effectCtrl.transform.parent = parent;
            effectCtrl.transform.localPosition = Vector3.zero;
        }
        return effectCtrl;
    }

    public void DestoryEffect(EffectCtrl _effect)
    {
        // Clearing particles first means a reused instance starts with no leftover particles.
        if (_effect.thisParticleSystem != null)
            _effect.thisParticleSystem.Clear();
        // The effect is despawned only while the pool still lists it as spawned.
        if (PathologicalGames.PoolManager.Pools["Effect"].IsSpawned(_effect.thisT))
        {
            PathologicalGames.PoolManager.Pools["Effect"].Despawn(_effect.thisT);
        }
    }
    public void RemoveEffect(EffectCtrl _effect)
    {
        m_effectPool.Remove(_effect);
    }
}
