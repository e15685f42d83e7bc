// ImageSequence: a cutscene of still images shown, faded, panned and shaken on a timing read from JSON.
using System.Collections;
using System.Collections.Generic;
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace DadQuest.src.cutscenes
{
    /// <summary>
    /// Plays the frames of a timing file (a JSON list of Frame) in the current scene over the
    /// given back colour. Each frame starts when the sequence has run for its Time in seconds:
    /// Create puts the image Texture at Position under Name; FadeIn, FadeOut and FadeInOut fade the
    /// named image over Duration (FadeInOut holds it for Duration between the two fades); Pan moves
    /// it to Target over Duration; Shake jolts it by Magnitude pixels for Duration; Wait lets
    /// Duration pass before later frames are considered; Transition, or the end of the list,
    /// calls End.
    /// </summary>
    public class ImageSequence : Sequence
    {
        public class Frame
        {
            public ImageSequenceFrameType Type;
            public string Name;
            public TextureEnum Texture;
            public float Time;
            public float Duration;
            public Vector2 Position;
            public Vector2 Target;
            public float Magnitude;
        }

        protected JsonEnum m_sequenceTiming;
        protected Color m_backColor;
        private readonly List<Frame> m_frames;
        private readonly Dictionary<string, GameObject> m_images = new Dictionary<string, GameObject>();

        public ImageSequence(JsonEnum _sequenceTiming, Color _backColor)
        {
            m_sequenceTiming = _sequenceTiming;
            m_backColor = _backColor;
            m_frames = JsonConvert.DeserializeObject<List<Frame>>(Assets.GetJSON(_sequenceTiming)) ?? new List<Frame>();
        }

        protected override IEnumerator Timeline()
        {
            Screen.BackColor = m_backColor;
            float waitUntil = 0f;

            foreach (Frame frame in m_frames)
            {
                while (GetTime() < System.Math.Max(frame.Time, waitUntil))
                    yield return null;

                switch (frame.Type)
                {
                    case ImageSequenceFrameType.Create:
                        CreateImage(frame);
                        break;
                    case ImageSequenceFrameType.FadeIn:
                        StartCoroutine(null, Fade(frame.Name, 0f, 1f, frame.Duration));
                        break;
                    case ImageSequenceFrameType.FadeOut:
                        StartCoroutine(null, Fade(frame.Name, 1f, 0f, frame.Duration));
                        break;
                    case ImageSequenceFrameType.FadeInOut:
                        StartCoroutine(null, FadeInOut(frame.Name, frame.Duration));
                        break;
                    case ImageSequenceFrameType.Pan:
                        StartCoroutine(null, Pan(frame.Name, frame.Target, frame.Duration));
                        break;
                    case ImageSequenceFrameType.Shake:
                        Sprite sprite = GetSprite(frame.Name);
                        if (sprite != null)
                            StartCoroutine(null, sprite.ShakeFor(frame.Duration, Vector2.One * frame.Magnitude));
                        break;
                    case ImageSequenceFrameType.Wait:
                        waitUntil = GetTime() + frame.Duration;
                        break;
                    case ImageSequenceFrameType.Transition:
                        End();
                        yield break;
                }
            }

            while (GetTime() < waitUntil)
                yield return null;
            End();
        }

        /// <summary>Called when the sequence reaches a Transition frame or runs out of frames.</summary>
        protected virtual void End()
        {
        }

        private void CreateImage(Frame _frame)
        {
            GameObject image = new GameObject(_frame.Name);
            image.RenderSetting.Type = RenderSettingType.Screen;
            image.AddComponent(new Sprite(Assets.GetTexture2D(_frame.Texture)));
            // Later images are drawn over earlier ones.
            image.RenderLayer = -m_images.Count;
            m_images[_frame.Name ?? ""] = image;
            SceneManager.CurrentScene.AddGameObject(image, _frame.Position);
        }

        private Sprite GetSprite(string _name)
        {
            GameObject image;
            return m_images.TryGetValue(_name ?? "", out image) ? image.GetComponent<Sprite>() : null;
        }

        private IEnumerator Fade(string _name, float _from, float _to, float _duration)
        {
            Sprite sprite = GetSprite(_name);
            if (sprite == null)
                yield break;

            TweenInstance<float> fade = new TweenInstance<float>(_from, _to, _duration);
            Tween.StartFloat(fade);
            sprite.Alpha = _from;
            while (!fade.Complete)
            {
                yield return null;
                sprite.Alpha = fade.Value;
            }
        }

        private IEnumerator FadeInOut(string _name, float _duration)
        {
            yield return Fade(_name, 0f, 1f, _duration);
            yield return Coroutine.Wait(_duration);
            yield return Fade(_name, 1f, 0f, _duration);
        }

        private IEnumerator Pan(string _name, Vector2 _target, float _duration)
        {
            GameObject image;
            if (!m_images.TryGetValue(_name ?? "", out image))
                yield break;

            TweenInstance<Vector2> pan = new TweenInstance<Vector2>(image.Position, _target, _duration, TweenFunction.EaseInOutQuad);
            Tween.StartVector2(pan, 0f);
            while (!pan.Complete)
            {
                yield return null;
                image.Position = pan.Value;
            }
        }
    }
}
