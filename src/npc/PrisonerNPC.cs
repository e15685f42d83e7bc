/*
 * A tutorial prisoner whose escape is tracked through m_data.StoredID. On first load PostInit
 * stores the NPC's ID there, and a FireNodeEvent whose tag equals that value and reads
 * PrisonerFree starts the escape cutscene and sets the value to an empty string. While the value
 * is empty, Update destroys the NPC once its position leaves the camera viewport.
 */
using System;
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.cutscenes;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc
{
    public class PrisonerNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Name = new Name("TM", "Prisoner");
            _data.NPCSprite = TextureEnum.NPC_Other_1;
            base.Init(_data);
        }

        protected override void HandleFireNodeEvent(events.FireNodeEvent _fireNodeEvent)
        {
            // After the escape the stored value is empty, so the PrisonerFree tag can no longer
            // match and the cutscene cannot start twice.
            if (m_data.StoredID == _fireNodeEvent.Tag)
            {
                if (_fireNodeEvent.Tag.Trim() == "PrisonerFree")
                {
                    Sequence.Start(new Tutorial_PrisonerEscape(this));
                    m_data.StoredID = "";
                }
            }
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // Connections are passed to the base as null rather than forwarded.
            base.InitState(_stateName, _tags, null);
            ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_TutorialPrisonerPassive, TextSequenceType.Regular, TextSequencePriorityType.Passive);
        }

        public override void PostInit()
        {
            base.PostInit();

            // An empty stored value means the prisoner has already escaped, so it is destroyed on load.
            if (m_data.StoredID == null)
            {
                m_data.StoredID = this.ID;
            }
            else if (m_data.StoredID == "")
            {
                PoolManager.Destroy(this);
            }
        }

        public override void Update()
        {
            base.Update();
            if (m_data.StoredID == "")
            {
                Rectangle rectangle = LevelManager.CurrentLevelScene.MainCamera.Viewport;
                if (rectangle.Contains(Position.ToPoint()) == false)
                {
                    PoolManager.Destroy(this);
                }
            }
        }
    }
}
