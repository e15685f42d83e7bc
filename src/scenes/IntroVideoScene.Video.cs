// IntroVideoScene's other half: the new game's intro, stills of the story each followed by one of
// the children's monologues, ending on the logo and the tutorial.
using System.Collections;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.events;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    public partial class IntroVideoScene
    {
        private const float ImageFadeTime = 0.4f;
        private const float ImageTime = 1.6f;

        /// <summary>The monologue of each stage, in order.</summary>
        private static readonly ConversationTextEnum[] s_monologues =
        {
            ConversationTextEnum.NPC_IntroChildren_0,
            ConversationTextEnum.NPC_IntroChildren_1,
            ConversationTextEnum.NPC_IntroChildren_2,
            ConversationTextEnum.NPC_IntroChildren_3,
            ConversationTextEnum.NPC_IntroChildren_4,
            ConversationTextEnum.NPC_IntroChildren_5,
            ConversationTextEnum.NPC_IntroChildren_6,
            ConversationTextEnum.NPC_IntroChildren_6a,
            ConversationTextEnum.NPC_IntroChildren_7,
            ConversationTextEnum.NPC_IntroChildren_8,
        };

        /// <summary>The stills shown before each stage's monologue.</summary>
        private static readonly TextureEnum[][] s_images =
        {
            new[] { TextureEnum.Sequence_NewIntro_Sky, TextureEnum.Sequence_NewIntro_Clouds },
            new[] { TextureEnum.Sequence_NewIntro_SkyToBuilding, TextureEnum.Sequence_NewIntro_Building },
            new[] { TextureEnum.Sequence_NewIntro_Number63, TextureEnum.Sequence_NewIntro_63rdCandidateBubble },
            new[] { TextureEnum.Sequence_NewIntro_CEOLean, TextureEnum.Sequence_NewIntro_CEOSmile },
            new[] { TextureEnum.Sequence_NewIntro_CEOSmoke_0, TextureEnum.Sequence_NewIntro_CEOSmoke_1 },
            new[] { TextureEnum.Sequence_NewIntro_Flyer },
            new[] { TextureEnum.Sequence_NewIntro_DadSit },
            new[] { TextureEnum.Sequence_NewIntro_DadSnort_0, TextureEnum.Sequence_NewIntro_DadSnort_1 },
            new[] { TextureEnum.Sequence_NewIntro_LetThemInBubble, TextureEnum.Sequence_NewIntro_SeeYouNow },
            new[] { TextureEnum.Sequence_NewIntro_SoloMoon },
        };

        private int m_stage;
        private Sprite m_image;

        /// <summary>
        /// Plays the next stage: its stills, then its monologue. The end of each monologue starts
        /// this again for the stage after (see HandleEvent); after the last, the logo shows and
        /// the tutorial starts.
        /// </summary>
        private IEnumerator HandleIntroVideo()
        {
            SubscribeToEvent(EventType.ConversationOverEvent);

            int stage = m_stage++;
            if (m_exit)
            {
                yield break;
            }

            if (stage >= s_monologues.Length)
            {
                yield return ShowImage(TextureEnum.Sequence_NewIntro_Logo, ImageTime * 2);
                StartTutorial();
                yield break;
            }

            foreach (TextureEnum image in s_images[stage])
            {
                yield return ShowImage(image, ImageTime);
            }

            if (!m_exit)
            {
                yield return StartChildMonologue(s_monologues[stage]);
            }
        }

        /// <summary>Fades the still in over the last one, centred, and holds it.</summary>
        private IEnumerator ShowImage(TextureEnum _texture, float _time)
        {
            if (m_image == null)
            {
                GameObject image = new GameObject("introImage");
                image.RenderSetting.Type = RenderSettingType.Screen;
                // Behind the fullscreen text.
                image.RenderLayer = 100;
                m_image = new Sprite(null);
                image.AddComponent(m_image);
                AddGameObject(image, Screen.Dimensions / 2);
            }

            m_image.SourceTexture = Assets.GetTexture2D(_texture);
            m_image.SourceRect = m_image.SourceTexture.Bounds;
            m_image.CenterOrigin();

            TweenInstance<float> fade = new TweenInstance<float>(0f, 1f, ImageFadeTime);
            Tween.StartFloat(fade);
            while (!fade.Complete)
            {
                m_image.Alpha = fade.Value;
                yield return null;
            }
            m_image.Alpha = 1f;
            yield return Coroutine.Wait(_time);
        }
    }
}
