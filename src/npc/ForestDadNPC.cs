/*
 * A plain NPC, not a talking one, that discards the data it is given and uses its own fixed name
 * and texture.
 */
using Dad;
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc
{
    public class ForestDadNPC : NPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Forest", "Dad"), TextureEnum.NPC_ForestDad);
            base.Init(_data);
        }

    }
}
