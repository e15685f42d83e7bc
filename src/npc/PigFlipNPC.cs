/*
 * A pig NPC that stands still facing left until Flip is called, then launches up and to the left
 * and spins its sprite each frame until its collider touches water.
 */
using System.Collections;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.cutscenes;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc
{
    public class PigFlipNPC : PigNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Pig", "Flipper"), TextureEnum.Enemy_Pig_Sheet);
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();
            CanWander = false;
            DirectionDef = -1;
            UpdateFacingDirection();
        }

        public void Flip()
        {
            StartCoroutine("Flip", HandleFlip());
        }

        IEnumerator HandleFlip()
        {
            CanMove = true;
            m_physics.SetVelocity(new Vector2(-300, -400));
            // With an upward speed of 400, the rise takes 400 divided by gravity and the fall back
            // takes the same, so 800 divided by gravity is the air time; a gravity of 1600 gives
            // 0.5 seconds.
            float airTime = 800 / m_physics.Gravity.Y;
            // One full turn is spread over that air time, so the pig completes a single rotation
            // between launch and return to launch height.
            float flipSpeed = MathHelper.TwoPi / airTime;

            while (m_physics.Collider.Collide("water") == null)
            {
                m_sprite.Rotate(Time.DeltaTime * flipSpeed * DirectionDef);
                yield return null;
            }
        }

        /// <summary>
        /// Replaces the base range handling with only a friction of 100 on the X axis.
        /// </summary>
        protected override void KeepInWanderRange()
        {
            m_physics.ApplyFriction(Axis2D.X, 100);
        }
    }
}
