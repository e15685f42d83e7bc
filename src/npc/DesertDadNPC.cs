/*
 * A desert dad who talks like any TalkingNPC and whose behaviour GoToState switches. In the
 * DadgeShrine entrance scene, PostInit makes him inactive, invisible and still, with a full-screen
 * active conversation set as his talk.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.npc
{
    public class DesertDadNPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Desert","Dad"), TextureEnum.NPC_DesertDad);
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();

            if (LevelManager.CurrentLevelScene.SceneData.SceneName == "Scene_Desert_DadgeShrine_Entrance")
            {
                this.Active = false;
                this.Visible = false;

                CanWander = false;
                WasWandering = false;

                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_DesertDad_DadgeShrine, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
            }
        }

        /// <summary>
        /// Attacked: he jumps and stands still. UninterestedSmoke: he stands turned away from the
        /// player. SearchingForFightSmoke: he faces the player and wanders about.
        /// </summary>
        public void GoToState(DesertDadNPCStateName _state)
        {
            switch (_state)
            {
                case DesertDadNPCStateName.Attacked:
                    StopWander();
                    // Wandering is stopped first, then vertical speed is set to twice HopSpeed.
                    m_physics.SetVelocityAxis(Axis2D.Y, HopSpeed * 2);
                    break;
                case DesertDadNPCStateName.UninterestedSmoke:
                    StopWander();
                    TurnAwayFromPlayer();
                    break;
                // The only state here that lets him move; any value not listed leaves him
                // unchanged.
                case DesertDadNPCStateName.SearchingForFightSmoke:
                    TurnTowardsPlayer();
                    CanWander = true;
                    CanMove = true;
                    break;
            }
        }
    }
}
