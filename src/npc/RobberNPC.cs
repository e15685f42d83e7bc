/*
 * A robber NPC for the shrine encounter that stays in place and offers an active fullscreen
 * conversation. Its stored ID defaults to the object's ID, it faces right when a wander-by
 * finishes, and while talking it ignores look-direction changes from wandering.
 */
using System;
using Dad.components;

namespace DadQuest.src.npc
{
    public class RobberNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("The", "Robber"), TextureEnum.NPC_Robber);
            CanWander = false;
            WasWandering = false;
            base.Init(_data);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            ConversationInfo = new components.NPCConversationInfo(ConversationTextEnum.NPC_Robber_DadgeShrineEncounter_Full, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
        }

        public override void PostInit()
        {
            base.PostInit();

            if (m_data.StoredID == null)
            {
                m_data.StoredID = this.ID;
            }

            if (Flags.GetBool(FlagType.DadgeShrineRobberComplete) == true)
            {
                // The flag check comes after the stored-ID step, so the ID is recorded even on a
                // load that then destroys the robber.
                Dad.PoolManager.Destroy(this);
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
