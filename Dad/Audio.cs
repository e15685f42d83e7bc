using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Dad
{
    /// <summary>
    /// Plays the sound effects loaded into Assets, as sounds or music. A sound's loudness is its
    /// own Volume times SoundVolume (MusicVolume for music). Each may start after a delay, repeat
    /// a number of times (-1 loops until stopped), and stop when its scene ends. With Enabled off
    /// (no sound device) or a name that is not loaded, calls still return an instance, which
    /// plays nothing.
    /// </summary>
    public class Audio
    {
        private static readonly List<Sound> s_playing = new List<Sound>();
        private static float s_musicVolume = 1f;
        private static float s_soundVolume = 1f;

        public static bool Enabled { get; set; } = true;

        public static float MusicVolume
        {
            get { return s_musicVolume; }
            set
            {
                s_musicVolume = value;
                ApplyVolumes();
            }
        }

        public static float SoundVolume
        {
            get { return s_soundVolume; }
            set
            {
                s_soundVolume = value;
                ApplyVolumes();
            }
        }

        public static Sound PlaySound(string _name, float _volume = 1f, float _delay = 0f, int _repeat = 0, float _pitch = 0f, float _pan = 0f, bool _stopOnSceneEnd = false)
        {
            return CreateAudioInstance(false, _name, _volume, _delay, _repeat, _pitch, _pan, _stopOnSceneEnd);
        }

        /// <summary>Music keeps playing into the next scene unless _stopOnSceneEnd is set.</summary>
        public static Music PlayMusic(string _name, float _volume = 1f, float _delay = 0f, int _repeat = 0, float _pitch = 0f, float _pan = 0f, bool _stopOnSceneEnd = false)
        {
            return (Music)CreateAudioInstance(true, _name, _volume, _delay, _repeat, _pitch, _pan, _stopOnSceneEnd);
        }

        public static Sound CreateSound(string _name, float _volume = 1f, float _delay = 0f, int _repeat = 0, float _pitch = 0f, float _pan = 0f)
        {
            return CreateAudioInstance(false, _name, _volume, _delay, _repeat, _pitch, _pan, false);
        }

        public static Music CreateMusic(string _name, float _volume = 1f, float _delay = 0f, int _repeat = 0, float _pitch = 0f, float _pan = 0f, bool _stopOnSceneEnd = false)
        {
            return (Music)CreateAudioInstance(true, _name, _volume, _delay, _repeat, _pitch, _pan, _stopOnSceneEnd);
        }

        /// <summary>
        /// Makes a Music (if _music) or a Sound of the named sound effect and starts it, at once
        /// or after _delay seconds.
        /// </summary>
        public static Sound CreateAudioInstance(bool _music, string _name, float _volume, float _delay, int _repeat, float _pitch, float _pan, bool _stopOnSceneEnd)
        {
            SoundEffect effect = Enabled ? Assets.GetSoundEffect(_name) : null;
            SoundEffectInstance instance = null;
            if (effect != null)
            {
                instance = effect.CreateInstance();
                instance.IsLooped = _repeat < 0;
                instance.Pitch = _pitch;
                instance.Pan = _pan;
            }

            Sound sound = _music ? new Music(_name, instance) : new Sound(_name, instance);
            sound.Delay = _delay;
            sound.RepeatsLeft = _repeat;
            sound.StopOnSceneEnd = _stopOnSceneEnd;
            sound.Volume = _volume;
            if (instance != null)
            {
                s_playing.Add(sound);
                if (_delay <= 0f)
                    sound.Play();
            }
            return sound;
        }

        /// <summary>
        /// Plays the song named by the enum value (loaded under that name, or as its MUSIC_ track),
        /// after _delay seconds, looping if asked.
        /// </summary>
        public static Music PlaySong(Enum _song, bool _loop, float _delay)
        {
            string name = _song.ToString();
            if (!Assets.HasSoundEffect(name) && Assets.HasSoundEffect("MUSIC_" + name))
                name = "MUSIC_" + name;
            return PlayMusic(name, 1f, _delay, _loop ? -1 : 0);
        }

        public static void StopSound(Sound _sound)
        {
            _sound?.Stop();
        }

        public static void StopMusic(Music _music)
        {
            _music?.Stop();
        }

        public static void StopAllMusic()
        {
            foreach (Sound sound in s_playing.ToArray())
            {
                if (sound is Music)
                    sound.Stop();
            }
        }

        private static void ApplyVolumes()
        {
            foreach (Sound sound in s_playing)
                sound.ApplyVolume();
        }

        internal static void Forget(Sound _sound)
        {
            s_playing.Remove(_sound);
        }

        /// <summary>Stops the sounds and music that were asked to end with their scene.</summary>
        internal static void SceneEnded()
        {
            foreach (Sound sound in s_playing.ToArray())
            {
                if (sound.StopOnSceneEnd)
                    sound.Stop();
            }
        }

        /// <summary>Starts delayed sounds, replays repeating ones and drops finished ones.</summary>
        internal static void Update()
        {
            foreach (Sound sound in s_playing.ToArray())
                sound.Update(Time.DeltaTime);
        }
    }

    /// <summary>One playing sound effect. Without a device or a loaded sound it has no instance and plays nothing.</summary>
    public class Sound
    {
        private float m_volume;

        internal SoundEffectInstance Instance { get; private set; }
        internal float Delay;
        internal int RepeatsLeft;
        internal bool StopOnSceneEnd;

        public string Name { get; private set; }

        /// <summary>Its own volume; it plays at this times SoundVolume (MusicVolume for music).</summary>
        public float Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                ApplyVolume();
            }
        }

        internal Sound(string _name, SoundEffectInstance _instance)
        {
            Name = _name;
            Instance = _instance;
        }

        protected virtual float CategoryVolume { get { return Audio.SoundVolume; } }

        public void MultiplyVolume(float _factor)
        {
            Volume *= _factor;
        }

        public void Stop()
        {
            if (Instance == null)
                return;
            Instance.Stop();
            Release();
        }

        internal void ApplyVolume()
        {
            if (Instance != null)
                Instance.Volume = MathHelper.Clamp(m_volume * CategoryVolume, 0f, 1f);
        }

        internal void Update(float _seconds)
        {
            if (Delay > 0f)
            {
                Delay -= _seconds;
                if (Delay <= 0f)
                    Play();
                return;
            }
            if (Instance.State != SoundState.Stopped)
                return;
            if (RepeatsLeft > 0)
            {
                RepeatsLeft--;
                Play();
                return;
            }
            Release();
        }

        /// <summary>
        /// Starts the sound; where the device already plays as many sounds as it can, this one
        /// stays silent and is let go on the next update.
        /// </summary>
        internal void Play()
        {
            try
            {
                Instance.Play();
            }
            catch (InstancePlayLimitException)
            {
            }
        }

        private void Release()
        {
            Audio.Forget(this);
            Instance.Dispose();
            Instance = null;
        }
    }

    /// <summary>A sound played as music: its volume follows MusicVolume.</summary>
    public class Music : Sound
    {
        internal Music(string _name, SoundEffectInstance _instance) : base(_name, _instance)
        {
        }

        protected override float CategoryVolume { get { return Audio.MusicVolume; } }
    }
}
