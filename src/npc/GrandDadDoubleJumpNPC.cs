/*
 * A talking NPC that fills its data with a fixed name and texture and, once base setup is done,
 * stays in place instead of wandering.
 */
using Dad.components;

namespace DadQuest.src.npc
{
    public class GrandDadDoubleJumpNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Grand", "Dad"), TextureEnum.NPC_GrandDad_DoubleJump);
            base.Init(_data);
        }

        public override void PostInit()
        {
            base.PostInit();
            CanWander = false;
            WasWandering = false;
        }
    }
}
