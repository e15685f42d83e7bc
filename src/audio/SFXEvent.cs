// SFXEvent: a sound played by name from an object in the level.
using System;
using Dad;
using DadQuest.Data;
using Microsoft.Xna.Framework;

namespace DadQuest.src.effects
{
    /// <summary>
    /// Plays the sound effect the name names (an SfxEnum member) from the source, panned toward
    /// the side of the screen it is on. A name that is no sound plays nothing.
    /// </summary>
    public static class SFXEvent
    {
        public static Sound TriggerSfx(string _name, DQGameObject _source)
        {
            SfxEnum sound;
            if (!Enum.TryParse(_name, out sound))
            {
                return null;
            }

            float pan = 0f;
            if (_source != null && _source.Scene != null)
            {
                pan = MathHelper.Clamp(_source.GetScreenPosition().X / Screen.Width * 2f - 1f, -1f, 1f);
            }
            return Audio.PlaySound(sound, 1f, 0f, 0, 0f, pan);
        }
    }
}
