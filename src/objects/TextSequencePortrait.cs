/*
 * A speaker portrait for text sequences. Init trims the NPC texture, scales it to a fraction of
 * screen width and raises the target position. It then starts two coroutines: SpawnIn tweens into
 * place and afterwards starts Idle, while HandleIsTalking shades the sprite toward white when
 * IsTalking is set and toward gray otherwise. Sprite is null until Init runs, so Init must come
 * first. Removed stops all coroutines and removes all components.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections;

namespace DadQuest.src.objects
{
    public class TextSequencePortrait : GameObject
    {
        private Sprite m_sprite;
        public Sprite Sprite { get { return m_sprite; } }
        public bool OverrideIdleAnimation;
        public bool IsTalking;

        public TextSequencePortrait()
        {
        }

        public void Init(NPCEnum _npcEnum, Vector2 _targetPosition, float _targetScreenWidthFactor, bool _facingRight = true, float _spawnInDuration = 0.5f)
        {
            Texture2D portraitTexture = Assets.GetNPCTexture2D(_npcEnum);
            Rectangle trimmedWidthRect = portraitTexture.CalculateTrimmedWidthRectangle();
            Rectangle trimmedHeightRect = portraitTexture.CalculateTrimmedHeightRectangle();

            Debug.Log("widthrect: " + trimmedWidthRect);
            Debug.Log("heightrect: " + trimmedHeightRect);

            // The source rect keeps only the trimmed columns but the full texture height.
            m_sprite = new Sprite(portraitTexture, new Rectangle(trimmedWidthRect.X, 0, trimmedWidthRect.Width, portraitTexture.Height));
            m_sprite.CenterOrigin();

            // A screen width of 1280, a factor of 0.25 and a trimmed width of 64 give a scale of
            // 5.
            var scaleby = (Screen.Width * _targetScreenWidthFactor) / trimmedWidthRect.Width;
            m_sprite.Scale *= scaleby;
            m_sprite.Flippage = _facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            AddComponent(m_sprite);


            // Art shorter than 32 trimmed rows rises by 20% of its scaled height; for example, 30
            // rows at scale 5 rise 30. Taller art rises a fixed 20% of screen height.
            if (trimmedHeightRect.Height < 32)
            {
                _targetPosition.Y = _targetPosition.Y - trimmedHeightRect.Height * scaleby * 0.2f;
            }
            else
            {
                _targetPosition.Y = _targetPosition.Y - Screen.Height * 0.2f;
            }

            StartCoroutine("SpawnIn", SpawnIn(_targetPosition, _spawnInDuration));
            StartCoroutine("CheckIfTalking", HandleIsTalking());
        }

        private IEnumerator SpawnIn(Vector2 _targetPosition, float _duration)
        {
            var tween = Tween.To(this, PropertyIds.Position, _targetPosition, _duration).SetEase(TweenEase.BackOut);

            // Yields once before polling, so the tween gets a frame to start before Active is
            // first checked.
            yield return null;
            while (tween.Active)
            {
                yield return null;
            }

            StartCoroutine("Idle", Idle());
        }

        public void Destroy(float _duration)
        {
            // SpawnOut only tweens Alpha to zero and then ends.
            StartCoroutine("SpawnOut", SpawnOut(_duration));
        }

        private IEnumerator SpawnOut(float _duration)
        {
            var tween = Tween.To(this, PropertyIds.Alpha, 0, _duration).SetEase(TweenEase.Linear);

            yield return null;
            while (tween.Active)
                yield return null;
        }

        public void Move(Vector2 _offset, float _duration)
        {
            // Stops any earlier Move coroutine by name, so only one MoveBy is waiting at a time.
            StopCoroutine("Move");
            StartCoroutine("Move", MoveBy(_offset, _duration));
        }

        private IEnumerator MoveBy(Vector2 _offset, float _duration)
        {
            // The target is fixed from Position when the call is made, so later moves are relative
            // to wherever the portrait is at that moment.
            var tween = Tween.To(this, PropertyIds.Position, Position + _offset, _duration).SetEase(TweenEase.BackOut);

            yield return null;
            while (tween.Active)
                yield return null;
        }

        public override void Removed()
        {
            base.Removed();

            this.RemoveAllComponents();
            this.StopAllCoroutines();
        }

        public IEnumerator Idle()
        {
            var timer = 0.0f;
            var rate = DadMath.RandomRange(1.5f, 2.25f);
            var amplitude = new Vector2(0f, 1f); // pixel length

            // Each frame adds a sine offset to the sprite and subtracts it after the yield, so
            // offsets never build up; with an X amplitude of 0, it bobs only vertically, by up to
            // 1 pixel, at a random rate between 1.5 and 2.25 radians per second.
            while (Active)
            {
                var move = rate * Time.DeltaTime;

                var offset = Vector2.Zero;

                // While the override is set, the offset is zero and the timer is held, so the bob
                // resumes from the same phase.
                if (!OverrideIdleAnimation)
                {
                    offset = new Vector2((float)Math.Sin(timer) * amplitude.X, (float)Math.Sin(timer) * amplitude.Y);
                    Sprite.Offset += offset;
                    timer += move;
                }

                yield return null;

                Sprite.Offset -= offset;
            }
        }

        public IEnumerator HandleIsTalking()
        {
            if (IsTalking)
            {
                // Sets the colour outright before the loop, so blending starts from white or gray
                // rather than from the sprite's previous colour.
                Sprite.Color = Color.White;
            }
            else
            {
                Sprite.Color = Color.Gray;
            }

            while (Active)
            {
                if (IsTalking)
                {
                    // At 60 fps the factor is 0.2, so each frame closes about a fifth of the
                    // remaining gap.
                    Sprite.Color = Color.Lerp(Sprite.Color, Color.White, Time.DeltaTime * 12);
                }
                else
                {
                    Sprite.Color = Color.Lerp(Sprite.Color, Color.Gray, Time.DeltaTime * 12);
                }

                yield return null;
            }
        }
    }
}
