/*
 * A plain set of public fields for the child's throw, summon, walk and jump tuning, read by the
 * child states as ChildStats.Child.MoveStats.
 */
#region using


using Dad;
using Microsoft.Xna.Framework;

using Newtonsoft.Json;

#endregion // using

namespace DadQuest.src.player.child
{
    /// <summary>
    /// Move Stats loaded from file
    /// </summary>
    public class PlayerChildMoveStats
    {
        // Data Loaded From File
        public float DefaultThrowSpeed;
        public float DefaultThrowGravity;
        public float DefaultThrowMaxTime;
        public float DefaultThrowMinSpeed;
        public float DefaultThrowAntiGravTime;
        public Vector2 DefaultThrowAntiGravEndScale;
        public float SummonAccel;
        public float SummonMaxSpeed;
        public float FallGravity;
        /// <summary>
        /// BounceFactor scales a reversed velocity component after a damaging hit; for example, an
        /// X velocity of 400 with a factor of 0.5 becomes -200.
        /// </summary>
        public float BounceFactor;
        public float SummonMinDamageSpeed;
        public float ThrowMinDamageSpeed;
        public float DefaultIdleGravity;
        public float DefaultWalkSpeed;
        public float DefaultWalkAccel;
        public float DefaultHopSpeed;
        public float DefaultJumpSpeed;
        public float DefaultShortHopSpeed;
    }
}
