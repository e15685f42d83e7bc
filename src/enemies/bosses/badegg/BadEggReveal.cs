// BadEggReveal: the bad egg as it is first seen, the body that rises from below in the boss
// reveal (Chapter1_CorruptedEggBoss finds it by the ID "BadEggBoss" and plays its "Cutscene1").
using Dad.components;

namespace DadQuest.src.enemies.bosses.badegg
{
    public class BadEggReveal : DQGameObject
    {
        public BadEggReveal() : base(null, null)
        {
            AnimatedObject sprite = new AnimatedObject(Assets.GetTexture2D(TextureEnum.Enemy_BadEgg_Sheet), 148, 148);
            sprite.CenterOrigin();
            sprite.AddAnimation("idle", new int[] { 0, 1, 2 }, 12, true);
            // The reveal: it hatches its arms out once, then holds.
            sprite.AddAnimation("Cutscene1", new int[] { 15, 16, 17 }, 4, false);
            sprite.PlayAnimation("idle");
            AddComponent(sprite);
        }
    }
}
