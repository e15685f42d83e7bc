using Dad;
using DadQuest.src.hud;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.scenes
{
    /// <summary>
    /// A test scene showing the child ability tree and an ability diagram.
    /// </summary>
    public class SkillTreeTestScene : DQScene
    {
        public override void Init()
        {
            base.Init();

            // The ability diagram is not assigned to the tree's AbilityDiagram, so moving the
            // selection here does not update it.
            AddGameObject( new ChildAbilityTree(), new Vector2( 500, 156 ) );
            AddGameObject( new ChildAbilityDiagram( ChildStats.GetAbility( ChildAbilityEnum.ChildAbility_DashAttack ) ) );
        }

    }
}
