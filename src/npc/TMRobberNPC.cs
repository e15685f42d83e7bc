/*
 * A robber NPC for the intro secretary sequence that walks in its facing direction and hops
 * whenever it is moving on the ground. Its stored ID defaults to the object's ID, and an empty
 * stored value moves it 470 units left on load. While talking it neither walks nor changes look
 * direction, and it faces right when a wander-by finishes.
 */
using Dad.components;

namespace DadQuest.src.npc
{
    public class TMRobberNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("TM", "Robber"), TextureEnum.NPC_TMRobber);
            CanWander = false;
            WasWandering = false;

            base.Init(_data);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            ConversationInfo = new components.NPCConversationInfo(ConversationTextEnum.NPC_IntroSecretarySequence_Robber_1, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
        }

        public override void PostInit()
        {
            base.PostInit();

            if (m_data.StoredID == null)
            {
                m_data.StoredID = this.ID;
            }

            if (m_data.StoredID == "")
            {
                Position += new Microsoft.Xna.Framework.Vector2(-470, 0);
            }

            System.Console.WriteLine("Robber Layer:" + this.RenderLayer);
        }

        protected override void HandleWander()
        {
            if (m_talking == false)
            {
                // Keeps the vertical velocity and sets horizontal speed from the facing direction;
                // facing -1 with a WalkSpeed of 50 gives -50.
                m_physics.SetVelocity(new Microsoft.Xna.Framework.Vector2(DirectionDef * WalkSpeed, m_physics.Velocity.Y));

                if (System.Math.Abs(m_physics.Velocity.X) > 0)
                {
                    // Hops only when the hitbox, moved one unit down, touches a solid, which is
                    // while the robber stands on ground.
                    if (m_hitbox.Collide(Microsoft.Xna.Framework.Vector2.UnitY, "solid") != null)
                    {
                        m_physics.Velocity = new Microsoft.Xna.Framework.Vector2(m_physics.Velocity.X, HopSpeed);
                    }
                }
            }
        }

        protected override void WanderByComplete()
        {
            DirectionDef = 1;
            UpdateFacingDirection();
        }

        protected override void HandleWanderByLookDirection(int _directionDef)
        {
            if (m_talking == false)
            {
                base.HandleWanderByLookDirection(_directionDef);
            }
        }
    }
}
