/*
 * A talking NPC with no behavior of its own beyond filling its data with a fixed name and
 * construction texture.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc
{
    public class MaleConstructionNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Construction", "NPC"), TextureEnum.NPC_Construction_1);
            base.Init(_data);
        }
    }
}
