// Job 13, the orphanage: E at its door, the keeper's talk ending in "Adopt", then a click on the
// orphan in the middle of the row makes that orphan the dad's child and leads back to the door.
using System.Linq;
using Dad;
using DadQuest.src;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.player.child;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DadQuest.Tests.Jobs
{
    public class OrphanageTests : System.IDisposable
    {
        public void Dispose()
        {
            JobWorld.End();
        }

        [Fact]
        public void AnOrphanChosenInTheOrphanageBecomesTheChild()
        {
            JobWorld.NewGame(0);
            JobWorld.Goto(RegionEnum.Suburbs, "Orphanage");
            JobWorld.Press(Keys.E);
            OrphanageScene orphanage = JobWorld.RunUntil<OrphanageScene>();

            // The keeper's lines, a fresh press on the first choice (Adopt), then the choosing;
            // backed out of (Esc), the keeper asks again.
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.Space, 40);
            JobWorld.PageToEnd();
            JobWorld.Press(Keys.Escape, 40);
            Assert.False(TextSequence.CanBeginActiveTextSequence);
            JobWorld.PageToChoices();
            JobWorld.Press(Keys.Space, 40);
            JobWorld.PageToEnd();
            ChildClassButton middle = orphanage.FindAllComponents(typeof(MouseClickListener))
                .Select(_c => _c.GameObject).OfType<ChildClassButton>().Single(_b => _b.Selected);
            JobWorld.Click(middle.Position - new Vector2(0, 20));

            LevelScene town = JobWorld.RunUntil<LevelScene>();
            Assert.Same(middle.ClassData, ChildStats.Child.ClassData);
            Assert.Equal(middle.ClassData.Name, Flags.GetString(FlagType.PlayerChildName));
            Assert.Equal(RegionEnum.Suburbs, LevelManager.CurrentRegion.Region);
            Assert.Equal(town.FindGameObjectWithTag("Orphanage").Position.X, town.Player.Position.X, 1f);
        }
    }
}
