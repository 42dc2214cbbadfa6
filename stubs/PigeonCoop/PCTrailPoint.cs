// Stand-in for Pigeon Coop Toolkit trails (PCTrailPoint), written for this project from SmokeTrailPoint.cs: a trail point that ages and moves, nothing renders.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class PCTrailPoint
    {
        public Vector3 Position;
        float timeActive;

        public virtual void Update(float deltaTime) { timeActive += deltaTime; }
    }
}
