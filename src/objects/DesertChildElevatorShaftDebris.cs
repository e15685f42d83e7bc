/*
 * Crate wedged in a shaft that sinks each time the player lands on it, carrying the player along.
 * Each landing shakes the camera, pushes the crate down briefly and holds the player in a
 * cutscene. When the push ends, HandleJumpSequence fires the next scared dialogue node. After the
 * last landing, the collider is rebuilt slightly narrower and the camera follows the player from
 * lower down. Breaking the crate shakes the camera and restores the normal follow. The
 * SavedDesertChild flag stores progress, so a reload resumes at the right depth or removes the
 * crate once done.
 */
using Dad;
using Dad.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System;
using System.Collections;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    public class DesertChildElevatorShaftDebris : ObjectBreaker
    {
        private float m_fakeVelocity;
        private Vector2 m_previousPosition;
        private Collision m_playerCollisionPrevious;
        private float m_delayTimer;

        private int m_jumpsRemaining = 3;
        private float m_delay = 0.1f;

        public DesertChildElevatorShaftDebris () : base()
        {
        }

        public override void PostInit ()
        {
            base.PostInit();

            // The same flag is read as an int stage and as a bool. A stage of 5 or more is
            // converted to the done state.
            if(Flags.GetInt(FlagType.SavedDesertChild) >= 5)
            {
                Flags.SetBool(FlagType.SavedDesertChild, true);
            }

            if(Flags.GetBool(FlagType.SavedDesertChild))
            {
                PoolManager.Destroy(this);
            }

            // Stages 2 to 4 resume mid-sequence. Each landing already used costs one jump and
            // lowers the crate 18 units, so stage 4 leaves 1 jump at +36.
            if(Flags.GetInt(FlagType.SavedDesertChild) == 2)
            {
                m_jumpsRemaining = 3;
            }
            else if(Flags.GetInt(FlagType.SavedDesertChild) == 3)
            {
                m_jumpsRemaining = 2;
                Position += new Vector2(0, 18);
            }
            else if(Flags.GetInt(FlagType.SavedDesertChild) == 4)
            {
                m_jumpsRemaining = 1;
                Position += new Vector2(0, 18 * 2);
            }
        }

        protected override Sprite CreateSprite ()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Crate));
            m_sprite.CenterOrigin();
            m_sprite.Rotate(MathHelper.ToRadians(6));

            return m_sprite;
        }

        protected override Collider CreateCollider ()
        {
            Vector2 size = m_sprite.Size;
            m_collider = new HitBox(-size * 0.5f, size);
            m_collider.CollisionLayer = "solid";
            return m_collider;
        }

        protected override Vector2 SetGravity ()
        {
            m_physicsBody.MaxSpeed = new Vector2(0, 600);
            // Gravity of 1900 downward, with fall speed capped at 600.
            return new Vector2(0, 1900); ;
        }

        /// <summary>
        /// Breaking ends the sequence: the crate is destroyed, and the camera returns to the player
        /// with the player's normal follow offset.
        /// </summary>
        protected override void BreakObject (BreakableObject _other)
        {
            base.BreakObject(_other);
            CameraManager.FireShake(new CameraShake(0.25f, new Vector2(12, 25)));

            PoolManager.Destroy(this);
            PlayerManager.ChangeCameraTargetTo(PlayerManager.Player, 10f);
            LevelManager.CurrentLevelScene.CameraControl.Target.FollowOffset = new Vector2(PlayerManager.Player.Stats.CameraOffsetX, PlayerManager.Player.Stats.CameraOffsetY);
        }

        public override void Update ()
        {
            base.Update();
            float prevVel = m_fakeVelocity;
            int prevJump = m_jumpsRemaining;
            Collision playerCollision = m_collider.Collide(new Vector2(0, -1), "player");
            // Landings count only while jumps remain and the 0.1 s cooldown has expired. The
            // previous-collision record is also frozen during the cooldown, so a landing is a
            // frame where the player touches the top after not touching it.
            if(m_jumpsRemaining > 0 && m_delayTimer <= 0)
            {
                if(playerCollision != null && m_playerCollisionPrevious == null)
                {
                    CameraManager.FireShake(new CameraShake(0.1f, new Vector2(4, 6)));
                    m_fakeVelocity += 20;
                    m_jumpsRemaining--;
                    m_delayTimer = m_delay;
                } 

                m_playerCollisionPrevious = playerCollision;

                // m_fakeVelocity is added to Position each frame without DeltaTime scaling. It is
                // moved toward 0 with a step of 1000 per second of DeltaTime.
                m_fakeVelocity = DadMath.MoveUntil(m_fakeVelocity, 0, -1000 * Time.DeltaTime);
            }

            // While the push lasts, the player stays in a cutscene. The first frame the push
            // returns to 0 starts HandleJumpSequence.
            if(m_fakeVelocity > 0)
            {
                PlayerManager.PlayerEnterCutscene(true);
            }
            else if(m_fakeVelocity != prevVel)
            {
                StartCoroutine("JumpSequence", HandleJumpSequence());
            }

            Position += new Vector2(0, m_fakeVelocity);
            // Runs once, on the frame the last jump is used. The collider is swapped for one 2
            // units narrower, and the camera retargets the player with its follow offset moved 200
            // units down.
            if(m_jumpsRemaining <= 0 && prevJump != m_jumpsRemaining)
            {
                m_collider.Active = false;
                Vector2 newSize = m_sprite.Size;
                newSize.X -= 2;
                m_collider = new HitBox(-newSize * 0.5f, newSize);
                m_collider.CollisionLayer = "solid";
                AddComponent(m_collider);

                PlayerManager.ChangeCameraTargetTo(PlayerManager.Player, 6f);
                LevelManager.CurrentLevelScene.CameraControl.Target.FollowOffset = new Vector2(PlayerManager.Player.Stats.CameraOffsetX, PlayerManager.Player.Stats.CameraOffsetY) + (new Vector2(0, 200));
            }
            // The player is moved by the crate's movement this frame while standing on it, and
            // always after the last jump, so it rides the drop.
            if(playerCollision != null || m_jumpsRemaining <= 0)
            {
                PlayerManager.Player.Position += Position - m_previousPosition;
            }

            m_previousPosition = Position;
            m_delayTimer = Math.Max(0, m_delayTimer - Time.DeltaTime);
        }

        private IEnumerator HandleJumpSequence ()
        {
            // Branches on the jumps left after the landing. From a fresh start the three landings
            // give Scared_0, then Scared_1, then the end of the cutscene without dialogue.
            if(m_jumpsRemaining == 2)
            {
                yield return Coroutine.Wait(0.35f);
                EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, "DesertChild_Scared_0", true));
            }
            else if(m_jumpsRemaining == 1)
            {
                yield return Coroutine.Wait(0.1f);
                EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, "DesertChild_Scared_1", true));
            }
            else
            {
                PlayerManager.PlayerExitCutscene();
            }
        }
    }
}
