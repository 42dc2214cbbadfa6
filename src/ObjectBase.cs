/*
 * Root of scene objects: their skill lists, transform and skill trigger condition.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ObjectBase
{
    public abstract class ObjectInfo
    {
        public List<SkillInfo> skills = new List<SkillInfo>();
        public List<SkillInfo> attackLevelSkills = new List<SkillInfo>();
        public List<SkillInfo> passiveSkills = new List<SkillInfo>();
    }

    /// <summary>
    /// Recomputed from the map on every read from the current position, so it follows movement.
    /// </summary>
    public uint localIndex { get { return Map.instance.GetObjIndex(thisT.position); } }
    public SkillTiggerCondition skillCondition;
    public Transform thisT;
    public ObjectBase()
    {
        // Runs before derived constructor bodies, so the condition gets the object before its own
        // fields are set.
        skillCondition = new SkillTiggerCondition(this);
    }
}
