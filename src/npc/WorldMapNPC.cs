/*
 * A sign NPC built from fresh data with a fixed name and texture; it never wanders, has zero
 * wander range and has hitting disabled.
 */
namespace DadQuest.src.npc
{
    public class WorldMapNPC : NPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("World Map", "Sign"), TextureEnum.NPC_WorldMap_Sign);
            base.Init(_data);

            CanWander = false;
            WanderRange = 0;
            HittingEnabled = false;
        }
    }
}
