/*
 * Glitch cutscene in the tutorial. It adds an empty object one layer above the HUD, shakes the
 * camera with a rumble for two seconds and toggles the HiddenLadderCover layer. It then waits for
 * the player to climb down. Once the player is past the LadderBottom object and still in the
 * Tutorial region, it disables the player's hit box and moves to the BigDoorFallEntrance tag with
 * a black fade.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.npc;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.levelgeneration;
using Dad.input;
using DadQuest.src.ui;
using DadQuest.src.player.child;
using DadQuest.src.player.child.states;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Graphics;
using Dad.components;
using DadQuest.Data;

namespace DadQuest.src.cutscenes
{
    public class Tutorial_GlitchRoomDisappear : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            GameObject glitchoo = new GameObject();
            glitchoo.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.HUD) + 1;
            SceneManager.CurrentScene.AddGameObject(glitchoo);
            yield return null;

            //Do garbled screen and crazy noises
            SceneManager.CurrentScene.CameraControl.FireShake(new CameraShake(2.0f, new Vector2(5.0f, 4.0f)));
            // The sound handle is kept so it can be stopped after the two-second wait.
            Sound rumbleSound = Audio.PlaySound(SfxEnum.MISC_Rumbling2, 0.6f, 0.0f, -1);
            yield return Coroutine.Wait(2.0f);
            Audio.StopSound(rumbleSound);

            //Make the ladders extended
            LevelManager.CurrentLevelScene.ToggleTilesetLayerActive("HiddenLadderCover");

            //Wait until player is going down the ladder
            Player player = LevelManager.CurrentLevelScene.Player;
            // The loop waits while the player's Y is less than LadderBottom's; it also ends early
            // if the region stops being Tutorial, and then no transition happens.
            while (LevelManager.CurrentRegion.Region == RegionEnum.Tutorial && player.Position.Y < LevelManager.CurrentLevelScene.FindGameObjectsWithTag("LadderBottom")[0].Position.Y)
            {
                yield return null;
            }

            //Go ahead and transition
            if (LevelManager.CurrentRegion.Region == RegionEnum.Tutorial)
            {
                player.HitBox.CollisionLayer = "";
                player.HitBox.Active = false;
                LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "BigDoorFallEntrance", TransitionEffect.FadeToBlack, 0.5f, false);
            }
        }
    }
}
