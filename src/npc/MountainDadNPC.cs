/*
 * A plain, non-talking NPC that replaces its data with a fixed name and texture.
 */
using Dad.components;

namespace DadQuest.src.npc
{
    public class MountainDadNPC : NPC
    {
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Mountain", "Dad"), TextureEnum.NPC_MountainDad);
            base.Init(_data);
        }
    }
}
