/*
 * A tower entrance NPC that faces left, offers an active fullscreen conversation, and opens the
 * level's tower entrance door when that conversation ends on a dialogue titled Yes. InitState
 * looks up the door in the current level scene, and if none is found the end of the conversation
 * does nothing. The Open coroutine puts the player into a cutscene, waits 0.4 seconds, turns to
 * the door, opens it and clears the default conversation.
 */
using System.Collections;
using System.Collections.Generic;
using Dad;
using Dad.components;
using DadQuest.src.cutscenes;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects.tower;
using DadQuest.src.player;

namespace DadQuest.src.npc
{
    public class TowerManNPC : TalkingNPC
    {
        private TowerEntranceDoor m_entranceDoor;
        
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Tower", "Man"), TextureEnum.NPC_TowerMan);
            base.Init(_data);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            ConversationInfo = new components.NPCConversationInfo(ConversationTextEnum.NPC_TowerMan_Entrance, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            CanWander = false;
            DirectionDef = -1;
            UpdateFacingDirection();
            m_entranceDoor = LevelManager.CurrentLevelScene.FindGameObjectOfType(typeof(TowerEntranceDoor)) as TowerEntranceDoor;
        }

        protected override void HandleConversationOverEvent(events.ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            if (_event.GameObject == this && m_entranceDoor != null)
            {
                if (_event.LastDialogue.Title == "Yes")
                {
                    StartCoroutine("Open", Open());
                }
            }
        }

        IEnumerator Open()
        {
            PlayerManager.PlayerEnterCutscene(true);
            yield return Coroutine.Wait(0.4f);
            TurnTowardsObject(m_entranceDoor);
            m_entranceDoor.Open(0.2f, 1f);
            // Clearing ConversationInfo removes the default conversation once the door has been
            // opened.
            ConversationInfo = null;
        }
    }
}
