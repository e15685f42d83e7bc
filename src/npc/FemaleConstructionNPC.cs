/*
 * Unlike the NPCs that replace their data, this one fills in the NPCData it is given, so the
 * caller's object changes and must not be null.
 */
using Dad;

namespace DadQuest.src.npc
{
    public class FemaleConstructionNPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Construction","NPC"), TextureEnum.NPC_Construction_0);
            base.Init(_data);
        }
    }
}
