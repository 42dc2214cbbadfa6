/*
 * Extends a trail point so that, after the base update, it drifts by RandomVec per second.
 */
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class SmokeTrailPoint : PCTrailPoint
    {

        public Vector3 RandomVec;

        public override void Update( float deltaTime )
        {
            base.Update( deltaTime );
            Position += RandomVec * deltaTime;
        }
    }
}
