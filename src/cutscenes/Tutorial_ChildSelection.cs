/*
 * First-visit cutscene that leads into choosing a child, gated by FirstChildSelect. It creates the
 * ChildSelectionScene up front so its child data can dress the two pedestals. It then pauses
 * input, shakes the camera with a rumble, fires activation events for both pedestals and
 * transitions into that scene. It waits until the scene becomes current and then until it is left.
 * On return it grants child gear and re-applies the pedestal art.
 */
using System;
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.scenes;
using DadQuest.src.events;
using DadQuest.src.objects;
using DadQuest.src.levelgeneration;

using Microsoft.Xna.Framework.Graphics;


using DadQuest.src.player;
using DadQuest.Data;

namespace DadQuest.src.cutscenes
{
    public class Tutorial_ChildSelection : Sequence
    {
        protected override System.Collections.IEnumerator Timeline()
        {
            //This should happen at the beginning of the game
            if (!Flags.GetBool(FlagType.FirstChildSelect))
            {
                //Set next child selection pedestal art
                ChildSelectionScene childSelection = new ChildSelectionScene();

                // Takes the first object with this ID; an empty result throws on the index.
                ChildPedestal pedestal0 = LevelManager.CurrentLevelScene.FindGameObjectsWithID("Pedestal1")[0] as ChildPedestal;
                pedestal0.PedestalObject.ChangeSprite(childSelection.ChildOneData.GetTextureEnum(1));

                ChildPedestal pedestal1 = LevelManager.CurrentLevelScene.FindGameObjectsWithID("Pedestal2")[0] as ChildPedestal;
                pedestal1.PedestalObject.ChangeSprite(childSelection.ChildTwoData.GetTextureEnum(1)); ;
                // Only the second pedestal's sprite is mirrored horizontally.
                pedestal1.PedestalObject.Sprite.Flippage = SpriteEffects.FlipHorizontally;

                Player.PauseInput();

                SceneManager.CurrentScene.CameraControl.FireShake(new CameraShake(2.0f, new Vector2(3.0f, 3.0f)));
                Audio.PlaySound(SfxEnum.MISC_Rumbling1, 0.5f);
                yield return Dad.Coroutine.Wait(0.5f);

                EventManager.FireEvent(new PedestalActivationEvent(EventType.PedestalActivationEvent, "Pedestal1", true, 1.5f));
                EventManager.FireEvent(new PedestalActivationEvent(EventType.PedestalActivationEvent, "Pedestal2", true, 1.5f));
                yield return Dad.Coroutine.Wait(2.0f);

                //Go to child selection page
                SceneManager.GotoSceneTransition(childSelection, TransitionEffect.FadeToWhite, 1.0f);

                //Wait until we've left and returned
                while(SceneManager.CurrentScene != childSelection)
                {
                    // Both loops are needed, because the transition does not make childSelection
                    // current at once; the leave check alone would pass immediately.
                    yield return null;
                }

                while(SceneManager.CurrentScene == childSelection)
                {
                    yield return null;
                }

                Flags.SetBool(FlagType.HasChildGear, true);

                //Make sure pedestals' art has been changed
                ChildPedestal finalPedestal0 = LevelManager.CurrentLevelScene.FindGameObjectsWithID("Pedestal1")[0] as ChildPedestal;
                // The pedestals are looked up again instead of reusing the earlier references, and
                // their art is reloaded from childSelection's data after the choice.
                finalPedestal0.PedestalObject.ChangeSprite(childSelection.ChildOneData.GetTextureEnum(1));

                ChildPedestal finalPedestal1 = LevelManager.CurrentLevelScene.FindGameObjectsWithID("Pedestal2")[0] as ChildPedestal;
                finalPedestal1.PedestalObject.ChangeSprite(childSelection.ChildTwoData.GetTextureEnum(1)); ;
                finalPedestal1.PedestalObject.Sprite.Flippage = SpriteEffects.FlipHorizontally;
            }
        }
    }
}
