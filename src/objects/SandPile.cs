/*
 * Chest variant whose CreateSprite only defers to Chest, so it looks and behaves like a chest.
 */
using Dad.components;

namespace DadQuest.src.objects
{
       public class SandPile : Chest
    {
        #region Functions

        protected override Sprite CreateSprite()
        {
            return base.CreateSprite();

        }  
        #endregion
    }
}
