/*
 * Runs scene changes as fades. A call to GotoSceneTransition builds a coroutine that covers the
 * screen with a fade effect, switches the scene while the screen is covered, then reverses the
 * fade and cleans up. The transition and the effect are each pushed onto a static list. Each
 * list's newest entry is exposed as the current one, and each coroutine removes its own entries
 * when it finishes. GotoLevelEditor prepares the window before starting such a transition into the
 * level editor.
 */
using Dad;
using DadQuest.src.effects;
using DadQuest.src.leveleditor;
using DadQuest.src.scenes;
using DadQuest.src.scenes.transitions;
using Microsoft.Xna.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest
{
    public class SceneManager : Dad.SceneManager
    {
        /// <summary>
        /// Active transitions in start order; the last entry is the newest and is the one
        /// CurrentTransition returns.
        /// </summary>
        static List<SceneTransition> TransitionList = new List<SceneTransition>();
        /// <summary>
        /// Fade effects currently on screen, added and removed by the transition coroutines so that
        /// CurrentEffect can report the newest one.
        /// </summary>
        static List<DQEffectInstance> EffectList = new List<DQEffectInstance>();

        /// <summary>
        /// Newest transition coroutine, or null when none is running; GotoSceneTransition reads it
        /// straight after adding, so it starts the one just built.
        /// </summary>
        public static IEnumerator CurrentTransition
        {

            get
            {
                if(TransitionList.Count > 0)
                {
                    return TransitionList[TransitionList.Count - 1].Transition;
                }

                return null;
            }
        }

        /// <summary>
        /// Newest fade effect still on screen, or null when no transition is showing one.
        /// </summary>
        public static DQEffectInstance CurrentEffect
        {
            get
            {
                if(EffectList.Count > 0)
                {
                    return EffectList[EffectList.Count - 1];
                }

                return null;
            }
        }

        /// <summary>
        /// Only the two listed effects do anything; any other TransitionEffect value leaves the
        /// scene unchanged. With _pause set, the game stays paused until the coroutine unpauses it
        /// just before the scene switch.
        /// </summary>
        public static void GotoSceneTransition(Scene _scene, TransitionEffect _transition, float _duration = 1f, bool _pause = false)
        {
            if (_pause)
                Pause.Set(true);

            SceneTransition transition = new SceneTransition();

            switch (_transition)
            {
                case TransitionEffect.FadeToBlack:
                    // The SceneTransition is passed into its own coroutine so the coroutine can
                    // remove exactly this entry from TransitionList when it ends.
                    transition.Transition = TransitionSceneFadeToBlack(_scene, _duration, transition);
                    TransitionList.Add(transition);
                    Coroutine.Start(CurrentTransition);
                    break;
                case TransitionEffect.FadeToWhite:
                    transition = new SceneTransition();
                    transition.Transition = TransitionSceneFadeToWhite(_scene, _duration, transition);
                    TransitionList.Add(transition);
                    Coroutine.Start(CurrentTransition);
                    break;
            }
        }

        public static void GotoLevelEditor(string _chunkName = "DefaultChunk")
        {
            
            // Clearing MainMusic and stopping all music keeps game music from playing on in the
            // editor.
            Audio.MainMusic = null;
            Dad.Audio.StopAllMusic();

            if (DadEngine.Instance.Graphics.IsFullScreen)
            {
                Screen.DeactivateFullscreen();
            }

            // Sizes the window to the display, capped at 2560x1440; a 3840x2160 display gives a
            // 2560x1440 borderless window.
            int screenWidth = MathHelper.Clamp(DadEngine.Instance.GraphicsDevice.Adapter.CurrentDisplayMode.Width, 0, 2560);
            int screenHeight = MathHelper.Clamp(DadEngine.Instance.GraphicsDevice.Adapter.CurrentDisplayMode.Height, 0, 1440);

            Screen.ResizeWindow(screenWidth, screenHeight);
            Screen.BorderLess = true;


            // A short 0.1 s white fade with pause on, so the current scene stops while the editor
            // loads.
            GotoSceneTransition(new LevelEditorScene(_chunkName), TransitionEffect.FadeToWhite, .1f, true);
        }

        static IEnumerator TransitionSceneFadeToBlack(Scene _scene, float _duration, SceneTransition _ref)
        {
            // The three waits add up to about _duration: for 1 s, third is 0.333, so the waits are
            // 0.444 + 0.111 + 0.444. The effect reaches full cover after 0.333 s, so the screen
            // stays covered a little before the switch.
            float thirdDuration = _duration / 3;

            FadeToBlackEffect effect = new FadeToBlackEffect(thirdDuration);

            EffectList.Add(effect);
            // The fade must keep running while Pause is set, or a paused transition would never
            // finish.
            effect.Pausable = false;
            EffectManager.AddEffectToScreen(effect);

            yield return Coroutine.Wait(thirdDuration * 1.333333f);

            // Set pause to false so that the loaded scene doesn't get paused.
            Pause.Set(false);
            // The scene switches only while the screen is fully black.
            SceneManager.GotoScene(_scene);


            yield return Coroutine.Wait(thirdDuration * .333333f);

            // Reversing makes the effect fade back out at the same rate it faded in.
            effect.Reverse();

            yield return Coroutine.Wait(thirdDuration * 1.333333f);

            // One extra frame lets the last fade-out update render before the effect is removed.
            yield return null;
            EffectManager.RemoveEffectFromScreen(effect);
            EffectList.Remove(effect);
            TransitionList.Remove(_ref);
        }

        static IEnumerator TransitionSceneFadeToWhite(Scene _scene, float _duration, SceneTransition _ref)
        {
            float thirdDuration = _duration / 3;


            FadeToWhiteEffect effect = new FadeToWhiteEffect(thirdDuration);

            EffectList.Add(effect);
            effect.Pausable = false;
            EffectManager.AddEffectToScreen(effect);

            yield return Coroutine.Wait(thirdDuration * 1.333333f);

            // Set pause to false so that the loaded scene doesn't get paused.
            Pause.Set(false);
            SceneManager.GotoScene(_scene);


            yield return Coroutine.Wait(thirdDuration * .333333f);

            effect.Reverse();

            yield return Coroutine.Wait(thirdDuration * 1.333333f);

            yield return null;
            EffectManager.RemoveEffectFromScreen(effect);
            EffectList.Remove(effect);
            TransitionList.Remove(_ref);
        }
    }
}
