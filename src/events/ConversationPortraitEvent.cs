/*
 * Game event asking a conversation portrait on one side to play an effect. It also supplies a
 * coroutine that shakes a portrait.
 */
using System.Collections;
using System.Collections.Generic;
using DadQuest.src.objects;
using Dad;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;

namespace DadQuest.src.events
{
    public class ConversationPortraitEvent : GameEvent
    {
        public PortraitSide Side;
        public PortraitEffect Effect;

        public ConversationPortraitEvent(PortraitSide _side, PortraitEffect _effect) : base(EventType.ConversationPortraitEvent)
        {
            Side = _side;
            Effect = _effect;
        }

        /// <summary>
        /// The idle animation is overridden for the whole shake. The loop body runs once per frame
        /// until _duration seconds of frame time have passed, about 30 frames for 0.5 s at 60 fps.
        /// A duration of 0 or less skips the loop.
        /// </summary>
        public IEnumerator Shake(TextSequencePortrait _portraitRef, Vector2 _intensity, float _duration)
        {
            _portraitRef.OverrideIdleAnimation = true;

            float timer = _duration;

            while(timer > 0)
            {
                Vector2 offset = new Vector2(DadMath.RandomRange(-_intensity.X, _intensity.X),
                    DadMath.RandomRange(-_intensity.Y, _intensity.Y));

                // The random offset in the range ±intensity is added for one frame and then
                // subtracted, so the sprite ends each frame back at its starting offset.
                _portraitRef.Sprite.Offset += offset;
                timer -= Time.DeltaTime;
                yield return null;
                _portraitRef.Sprite.Offset -= offset;
            }

            _portraitRef.OverrideIdleAnimation = false;

        }
    }
}
