// OrphanageScene's other half: laying out the orphans, scrolling between them, and the keeper
// asking again when the choosing is backed out of.
using System.Collections.Generic;
using Dad;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.menu;
using DadQuest.Data;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
    public partial class OrphanageScene
    {
        private const float ScrollTime = 0.3f;
        /// <summary>Degrees each orphan tilts to and back while the row scrolls.</summary>
        private const float ScrollTilt = 12f;

        /// <summary>
        /// Six orphans stand in a row on the floor with the first in the middle of the screen. The
        /// camera looks up at the room during the conversation and down at the row for the choice.
        /// </summary>
        public OrphanageScene()
        {
            Screen.BackColor = new Color(64, 48, 56);

            m_menuControl = new MenuStateMachine((int)MenuState.Intro);
            m_cameraControl = new GameObject("orphanageCamera");
            m_cameraControl.AddComponent(m_menuControl);
            m_cameraControl.Position = new Vector2(0, -Screen.Height / 3);
            AddGameObject(m_cameraControl);

            m_menuControl.AddElement(m_cameraControl, (int)MenuState.Conversation, new Vector2(0, -Screen.Height / 3), 0.5f);
            m_menuControl.AddElement(m_cameraControl, (int)MenuState.Selecting, Vector2.Zero, 0.5f);
            m_menuControl.AddElement(m_cameraControl, (int)MenuState.SelectionConfirm, Vector2.Zero, 0.5f);

            m_floorY = Screen.Height - 48;
            m_orphanSpacing = 200;
            m_scrollCenterX = Screen.Width / 2;
            m_orphanIndex = 0;

            LoadOrphans();
            foreach (ChildClassDisplayCard card in m_displayCards)
            {
                card.Visible = card.Active = false;
            }
            SetChildIndex(0);
        }

        /// <summary>
        /// Backing out of the choosing: the keeper asks again, so the dad can adopt or leave.
        /// </summary>
        private void AskAgain()
        {
            AnchoredTextSequence seq = new AnchoredTextSequence(ConversationTextEnum.Info_Orphanage, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, null, Vector2.Zero, true);
            seq.InstantFadeIn = true;
            seq.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_CryptKeeper, 0.2f, true, PortraitSide.Right);
            Sequence.Start(seq);
        }

        /// <summary>
        /// Scrolls the row so the orphan at the index stands in the middle, tilting the orphans as
        /// they go; that orphan's card shows once the scroll ends (TweenEnd).
        /// </summary>
        private void SetChildIndex(int _index)
        {
            m_displayCards[m_orphanIndex].Visible = m_displayCards[m_orphanIndex].Active = false;
            if (_index != m_orphanIndex)
            {
                Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.5f);
            }

            Vector2 rowStart = m_orphans[0].Position;
            m_orphanIndex = _index;
            for (int i = 0; i < m_orphans.Count; i++)
            {
                m_orphans[i].Selected = i == m_orphanIndex;
            }

            m_scrollTween = new TweenInstance<Vector2>(rowStart, new Vector2(m_scrollCenterX - m_orphanIndex * m_orphanSpacing, m_floorY), ScrollTime, Ease.QuadOut);
            m_scrollTween.OnEnd += TweenEnd;
            Tween.StartVector2(m_scrollTween, 0f);

            m_rotateTween = new TweenInstance<float>(0f, ScrollTilt, ScrollTime);
            m_rotateTween.PingPong = true;
            Tween.StartFloat(m_rotateTween);
        }
    }
}
