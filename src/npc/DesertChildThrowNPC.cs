/*
 * A weightless child the player can talk to, moved by two coroutines that callers start. Talking
 * uses the passive line set in the constructor and can start only while she is not speaking.
 * SummonToTarget pulls her to a target with growing speed and then brakes. HandleAll turns her
 * toward FollowTarget or flies her to it, and tells AnimationEndFunction when she arrives. Update
 * spins her while she is airborne and, until she has struck the boss, looks for an enemy
 * collision: touching a living EnemyBadEgg starts its special death, sets HitBoss and stops her
 * where she is.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.effects;
using DadQuest.src.enemies;
using DadQuest.src.enemies.bosses.badegg;
using DadQuest.src.objects;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace DadQuest.src.npc
{
    public class DesertChildThrowNPC : InteractablePhysicsObject
    {
        private SpeakerComponent m_speakerComponent;
        /// <summary>
        /// True only during the approach phase of SummonToTarget, where Update must not add its own
        /// spin.
        /// </summary>
        private bool m_summonToDesertDad;
        /// <summary>
        /// Set once the boss is struck; after that Update stops checking enemy collisions and spins
        /// her the other way.
        /// </summary>
        private bool m_hitBoss;

        public bool HitBoss { get { return m_hitBoss; } set { m_hitBoss = value; } }

        private float m_encounterTimer;

        /// <summary>Who the child faces and flies to in the boss reveal (see HandleAll).</summary>
        public GameObject FollowTarget;
        /// <summary>Seconds the boss reveal (HandleAll) has been running.</summary>
        public float EncounterTimer { get { return m_encounterTimer; } }
        /// <summary>The effect last shown on the child.</summary>
        public VisualEffectInstance VisualEffect;
        /// <summary>While set, HandleAll keeps the child facing FollowTarget.</summary>
        public bool TurnCoroutineOn;
        /// <summary>While set, HandleAll flies the child to FollowTarget.</summary>
        public bool ThrowCoroutineOn;
        /// <summary>Told "Throw" when the child's flight to FollowTarget ends.</summary>
        public Action<string> AnimationEndFunction;

        public DesertChildThrowNPC() : base(null, null)
        {
            // Her default speech is a passive, regular line during which she does not move.
            m_speakerComponent = new SpeakerComponent(new ConversationInfo(ConversationTextEnum.NPC_DesertChild_CanIMove, TextSequenceType.Regular, TextSequencePriorityType.Passive, false));
            AddComponent(m_speakerComponent);
        }

        protected override Sprite CreateSprite()
        {
            AnimatedSprite sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.NPC_DesertChild), 24, 24, null);
            sprite.CenterOrigin();
            sprite.AddAnimation("idle", new int[] { 0 }, 12, true);
            sprite.PlayAnimation("idle", false);

            return sprite;
        }

        protected override Collider CreateCollider()
        {
            // A 24 by 24 box centred on her position, matching the sprite's frame size.
            m_collider = new HitBox(new Vector2(-12, -12), new Vector2(24, 24));
            return m_collider;
        }

        protected override Vector2 SetGravity()
        {
            // No gravity: she stays where she is put unless something sets her velocity.
            return new Vector2(0, 0);
        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction, 0), CanInteract);
            AddComponent(m_interact);
        }

        protected override bool CanInteract()
        {
            // Blocks a new interaction while a speech is still running.
            return !m_speakerComponent.IsSpeaking;
        }

        protected override void CreateInteractionIndicator()
        {
            // The marker sits 10 units above her centre.
            CreateDefaultInteractionIndicator(TextureEnum.DialogueMarker, new Vector2(0, -10));
        }

        protected override bool CanDisplayInteractionIndicator()
        {
            return base.CanDisplayInteractionIndicator();
        }

        public override void Update()
        {
            base.Update();

            if(!m_summonToDesertDad && !m_physics.OnGround)
            {
                if(m_hitBoss)
                {
                    // After the hit she spins at 60 a second, and before it at 30 a second the
                    // other way; while SummonToTarget is approaching, neither applies.
                    Sprite.Rotate(Time.DeltaTime * 60);
                }
                else
                {
                    Sprite.Rotate(Time.DeltaTime * -30);
                }               
            }

            if(!m_hitBoss)
            {
                // Only the collision that Collide returns is examined; a non-egg enemy or a dead
                // egg is ignored and checked again on the next frame.
                Collision badEggCollision = m_physics.Collider.Collide("Enemy");
                if(badEggCollision != null)
                {
                    EnemyBadEgg badEgg = badEggCollision.Collider.GameObject as EnemyBadEgg;
                    if(badEgg != null && badEgg.Alive)
                    {
                        // m_hitBoss is set right after this, so SpecialDeath is called only once.
                        badEgg.SpecialDeath();
                        m_hitBoss = true;

                        // Velocity and gravity are both zeroed so she stops where she struck.
                        Physics.Velocity = Vector2.Zero;
                        Physics.Gravity = Vector2.Zero;
                    }
                }
            }
        }

        public IEnumerator SummonToTarget(GameObject _target)
        {
            SetGravity();
            m_summonToDesertDad = true;
            float speed = 0;
            // distance holds the squared length, so 144 means 12 units; starting at MaxValue makes
            // the loop run at least once.
            float distance = float.MaxValue;
            while(distance > 144)
            {
                // Speed rises by 2500 per second up to 1050, so full speed is reached after 0.42
                // seconds.
                speed = Math.Min(speed + (2500 * Time.DeltaTime), 1050);
                Vector2 dir = _target.Position - this.Position;
                distance = dir.LengthSquared();
                dir.Normalize();

                dir *= speed;
                m_physics.Velocity = dir;
                // The spin per frame grows with speed: at 1050 it is 0.35.
                Sprite.Rotate(speed / 3000);
                yield return null;
            }

            // On arrival she keeps a fifth of her velocity, and Update's spin may start again.
            Physics.Velocity = Physics.Velocity * 0.2f;
            m_summonToDesertDad = false;
            // Braking pushes against the horizontal velocity with 500 until the squared speed is 1
            // or less.
            while (Physics.Velocity.LengthSquared() > 1.0f)
            {
                Physics.ApplyForceUntil(Axis2D.X, 500 * -Math.Sign(Physics.Velocity.X), 0, 0.0001f);
                yield return null;
            }
        }

        protected override void HandleInteraction()
        {
            // Anchored one sprite height above her centre.
            m_speakerComponent.StartAnchoredConversation(new Vector2(0, -m_sprite.Height),true, true);
        }

        /// <summary>
        /// Makes the conversation the child's and starts it above her, unless she is already
        /// speaking or it may not begin; returns the running conversation (null when none).
        /// </summary>
        public AnchoredTextSequence StartConversation(ConversationTextEnum _textEnum, TextSequenceType _sequenceType, TextSequencePriorityType _priorityType, bool _canMove, bool _fullscreenFade, bool _turnTowardsPlayer)
        {
            // A speech in progress keeps its own info; she still turns and the start call is still
            // made.
            if (!m_speakerComponent.IsSpeaking)
            {
                m_speakerComponent.ConversationInfo = new ConversationInfo(_textEnum, _sequenceType, _priorityType, _canMove);
            }
            if (_turnTowardsPlayer && PlayerManager.Player != null)
            {
                Face(PlayerManager.Player);
            }
            return m_speakerComponent.StartAnchoredConversation(new Vector2(0, -m_sprite.Height), true, _fullscreenFade);
        }

        /// <summary>
        /// The child's part in the boss reveal, run while TurnCoroutineOn or ThrowCoroutineOn is
        /// set: EncounterTimer counts its seconds; turning, she faces FollowTarget; thrown, she
        /// flies to it and, once there (within 12 units), stops and tells AnimationEndFunction.
        /// </summary>
        public IEnumerator HandleAll()
        {
            // Each run restarts the count, and it keeps counting while FollowTarget is null.
            m_encounterTimer = 0;
            bool arrived = false;
            // The loop ends only once both flags are cleared.
            while (TurnCoroutineOn || ThrowCoroutineOn)
            {
                m_encounterTimer += Time.DeltaTime;
                if (FollowTarget != null)
                {
                    if (TurnCoroutineOn)
                    {
                        Face(FollowTarget);
                    }
                    if (ThrowCoroutineOn && !arrived)
                    {
                        Vector2 dir = FollowTarget.Position - Position;
                        // Squared distance again: within 12 units she stops.
                        if (dir.LengthSquared() <= 144)
                        {
                            Physics.Velocity = Vector2.Zero;
                            arrived = true;
                            // arrived is never reset within a run, so the callback fires once per
                            // run even if the target moves away afterwards.
                            AnimationEndFunction?.Invoke("Throw");
                        }
                        else
                        {
                            dir.Normalize();
                            // Unlike SummonToTarget, this flight keeps a fixed speed of 300.
                            Physics.Velocity = dir * 300;
                        }
                    }
                }
                yield return null;
            }
        }

        private void Face(GameObject _target)
        {
            // A target to her left flips the sprite; a target at the same X or to the right leaves
            // it unflipped.
            Sprite.Flippage = _target.Position.X < Position.X ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }
    }
}
