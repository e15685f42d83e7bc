using Dad;
using DadQuest.src;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest {
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            using (DadGame game = new DadGame()) {
                game.Run();
            }
        }
    }

    public class Audio : Dad.Audio {
        public const float DEFAULT_MUSIC_VOLUME = 0.5f;
        public const float DEFAULT_SOUND_VOLUME = 0.6f;

        public static Music MainMusic;

        public static SfxEnum GetMusic(RegionEnum _region) {
            switch (_region) {
                default:
                    return SfxEnum.Sfx_Num;
            }
        }

        //Overloads---------------------------------------------------------------
        public static Sound PlaySound(SfxEnum _fileName) { return PlaySound(_fileName.ToString()); }

        public static Sound PlaySound(SfxEnum _fileName, float _volume) { return PlaySound(_fileName.ToString(), _volume); }

        public static Sound PlaySound(SfxEnum _fileName, float _volume, float _delay) { return PlaySound(_fileName.ToString(), _volume, _delay); }

        public static Sound PlaySound(SfxEnum _fileName, float _volume, float _delay, int _repeat) { return PlaySound(_fileName.ToString(), _volume, _delay, _repeat); }

        public static Sound PlaySound(SfxEnum _fileName, float _volume, float _delay, int _repeat, float _pitch) { return PlaySound(_fileName.ToString(), _volume, _delay, _repeat, _pitch); }

        public static Sound PlaySound(SfxEnum _fileName, float _volume, float _delay, int _repeat, float _pitch, float _pan) { return PlaySound(_fileName.ToString(), _volume, _delay, _repeat, _pitch, _pan, true); }

        public static Music PlayMusic(SfxEnum _fileName) { return PlayMusic(_fileName.ToString()); }

        public static Music PlayMusic(SfxEnum _fileName, float _volume) { return PlayMusic(_fileName.ToString(), _volume); }

        public static Music PlayMusic(SfxEnum _fileName, float _volume, float _delay) { return PlayMusic(_fileName.ToString(), _volume, _delay); }

        public static Music PlayMusic(SfxEnum _fileName, float _volume, float _delay, int _repeat) { return PlayMusic(_fileName.ToString(), _volume, _delay, _repeat); }

        public static Music PlayMusic(SfxEnum _fileName, float _volume, float _delay, int _repeat, float _pitch) { return PlayMusic(_fileName.ToString(), _volume, _delay, _repeat, _pitch); }

        public static Music PlayMusic(SfxEnum _fileName, float _volume, float _delay, int _repeat, float _pitch, float _pan) { return (Music)CreateAudioInstance(true, _fileName.ToString(), _volume, _delay, _repeat, _pitch, _pan, true); }

        public static Sound CreateSound(SfxEnum _fileName, float _volume = 1, float _delay = 0, int _repeat = 0, float _pitch = 0, float _pan = 0) { return CreateSound(_fileName.ToString(), _volume, _delay, _repeat, _pitch, _pan); }

        public static Music CreateMusic(SfxEnum _fileName, float _volume = 1, float _delay = 1, int _repeat = 0, float _pitch = 0, float _pan = 0, bool _stopOnSceneEnd = true) { return CreateMusic(_fileName.ToString(), _volume, _delay, _repeat, _pitch, _pan, _stopOnSceneEnd); }
        //------------------------------------------------------------------------
    }

    public static class CameraManager {
        /// <summary>
        /// Camera being controlled by this camera controller
        /// </summary>
        public static Camera Camera {
            get {
                // The current scene's: a level's, or the level editor's play-test.
                return Dad.SceneManager.CurrentScene.MainCamera;
            }
        }

        /// <summary>
        /// Camera controller that controls the camera.
        /// </summary>
        public static CameraController CameraController {
            get {
                return Dad.SceneManager.CurrentScene.CameraControl;
            }
        }

        public static void FireShake(CameraShake _shake) {
            CameraController.FireShake(_shake);
        }
    }
#endif
}
