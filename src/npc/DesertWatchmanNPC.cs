/*
 * A talking NPC that ignores the data it is given and uses a fixed name with texture NPC_Loyal_6.
 */
using Dad;

namespace DadQuest.src.npc
{
    public class DesertWatchmanNPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Watch", "Man"), TextureEnum.NPC_Loyal_6);
            base.Init(_data);
        }
    }
}
