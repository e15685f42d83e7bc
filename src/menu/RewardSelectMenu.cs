/*
 * A reward picker built on HudMenu. It starts one screen height below the view and slides up to
 * the origin when opened. Entering Opening rebuilds the cards from TrialsTower.Rewards row 0, adds
 * them to the scene, selects the first card and hides the "Hud" scene instance. While Open, left
 * and right move the selection with wrap-around, moving the spotlight and rewriting the
 * description, and confirm closes the menu. Reaching Closed shows the "Hud" instance again and
 * deactivates the cards. The cards live both in m_nodes, which holds the selection order, and in
 * m_menuElements, which holds their layout offsets.
 */
using Dad;
using Dad.components;
using DadQuest.src.hud;
using DadQuest.src.levelgeneration;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace DadQuest.src.menu
{
    public class RewardSelectMenu : HudMenu
    {
        private Box m_darkTint;
        private Sprite m_spotLight;
        private BorderBox m_descriptionBox;
        private TextBox m_description;

        /// <summary>
        /// Cards in on-screen order, left to right; m_selectIndex indexes into this list.
        /// </summary>
        List<RewardItem> m_nodes;

        int m_selectIndex;

        /// <summary>
        /// A darkened screen rising from below with the reward cards across its middle, a beam of
        /// light on the selected one and its description underneath.
        /// </summary>
        public RewardSelectMenu() : base("rewardSelectMenu")
        {
            // Covers the whole screen in 60% black behind the cards.
            m_darkTint = new Box(Screen.Dimensions.ToPoint(), new Color(Color.Black, 0.6f));
            AddComponent(m_darkTint);

            // A beam from the top of the screen down onto the card; its X is set on selection.
            m_spotLight = new Sprite(Assets.GetTexture2D(TextureEnum.Particle_GlowCircle_Small));
            // A top-middle origin hangs the beam downward from the sprite's Offset.
            m_spotLight.Origin = new Vector2(m_spotLight.Width / 2f, 0);
            // Scales the sprite to 100 pixels wide and half a screen tall; Max(1, …) keeps each
            // divisor at least 1. For example, a 32x32 texture on a 720-high screen gives scale
            // (3.125, 11.25).
            m_spotLight.Scale = new Vector2(100f / System.Math.Max(1, m_spotLight.Width), (Screen.Height / 2f) / System.Math.Max(1, m_spotLight.Height));
            m_spotLight.Color = new Color(Color.White, 0.3f);
            m_spotLight.Visible = false;
            AddComponent(m_spotLight);

            // The box is 60% of the screen wide and centred by a 20% margin, with its bottom 24
            // pixels above the screen edge; a 1280x720 screen gives size 768x80 at offset (256,
            // 616).
            Point descriptionSize = new Point((int)(Screen.Width * 0.6f), 80);
            Vector2 descriptionOffset = new Vector2(Screen.Width * 0.2f, Screen.Height - descriptionSize.Y - 24);
            m_descriptionBox = new BorderBox(descriptionSize, Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
            m_descriptionBox.Offset = descriptionOffset;
            AddComponent(m_descriptionBox);
            m_description = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "", Color.Black);
            m_description.Size = descriptionSize.ToVector2();
            m_description.Offset = descriptionOffset;
            m_description.Padding = new Padding(12, 12, 8, 8);
            m_description.Alignment = Alignment.Center;
            AddComponent(m_description);

            // Position must be set before SetOpenPosition, because that call records the current
            // Position as the Closing target. Opening slides to zero and Closing returns here.
            Position = new Vector2(0, Screen.Height);
            SetOpenPosition(Vector2.Zero);
        }

        public void Init(int _floorNum)
        {
            // The list is created lazily because ClearItemCards iterates it right after.
            if (m_nodes == null)
            {
                m_nodes = new List<RewardItem>();
            }

            // Old cards are removed first so that re-adding cards never finds them already keyed
            // in m_menuElements, whose Add throws on a duplicate key.
            ClearItemCards();

            //create the trials tower rewards
            PopulateItemCards(TrialsTower.Rewards[_floorNum]);

        }

        private void SetSelected(int v)
        {
            // Expects m_nodes to be non-empty, because the description lookup below indexes the
            // chosen card.
            m_selectIndex = v;
            m_spotLight.Visible = true;
            for (int i = 0; i < m_nodes.Count; i++)
            {
                if (i == m_selectIndex)
                {
                    m_nodes[i].SetSelected(true);
                    m_spotLight.Offset = new Vector2(m_nodes[i].Position.X, 0);
                }
                else
                {
                    m_nodes[i].SetSelected(false);
                }
            }

            m_description.Text = GetDescriptionText(m_nodes[m_selectIndex].Reward.Type);
            // Wrapping runs after the new text is assigned so the line breaks match it.
            m_description.WrapText();
        }

        private string GetDescriptionText(TowerRewardType type)
        {
            switch (type)
            {
                case TowerRewardType.ChildAbility:
                    return "Change One Child Ability!\n Redeemable at the Child Tutor.";
                case TowerRewardType.HeartPiece:
                    return "A Heart Piece!\n Two of these make a new Heart!";
                case TowerRewardType.Toy:
                    return "A Shiny New Toy!\n Probably pretty rare.";
                default:
                    // Types without a description show an empty box.
                    return "";
            }
        }

        private void PopulateItemCards(List<TrialsTowerReward> rewards)
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                m_nodes.Add(CreateRewardCard(rewards[i]));
                // Card i sits at X = 0.25·width + 180·i and Y = height/2 − 34 from the menu; on a
                // 1280x720 screen three cards land at X 320, 500 and 680, Y 326.
                m_menuElements.Add(m_nodes[i], new Vector2(Screen.Width*0.25f + i * 180, Screen.Height/2 - 34));
            }
        }

        private void ClearItemCards()
        {
            // Each card leaves both the layout map and the scene before the list is emptied, so no
            // stale card stays drawn or positioned.
            for(int i = 0; i < m_nodes.Count; i++)
            {
                GameObject gameObject = m_nodes[i];
                m_menuElements.Remove(gameObject);
                Scene.RemoveGameObject(gameObject);
            }

            m_nodes.Clear();
        }


        private RewardItem CreateRewardCard(TrialsTowerReward trialsTowerReward)
        {
            RewardItem _rewardItem = new RewardItem(trialsTowerReward);

            return _rewardItem;
        }

        public override void GoToState(MenuState _state)
        {
            // The base call switches the state machine first, and for Open it also activates and
            // places the cards; the cases below add this menu's own steps.
            base.GoToState(_state);
            switch (_state)
            {
                case MenuState.Opening:
                    // The order matters: the cards must exist and be in the scene before
                    // SetSelected colours them and reads the first card's reward. Opening always
                    // loads row 0.
                    Init(0);
                    AddMenuElementsToScene();
                    SetSelected(0);
                    // Hides the scene's "Hud" instance while the picker covers the screen; Closed
                    // shows it again.
                    Scene.GetInstance("Hud").Visible = false;
                    // Elements holds the objects registered with the state machine, which include
                    // this menu through SetOpenPosition.
                    foreach (GameObject reward in m_menuControl.Elements)
                    {
                        reward.Active = true;
                    }
                    break;
                case MenuState.Closed:
                    Scene.GetInstance("Hud").Visible = true;
                    foreach (GameObject gameObject in m_menuElements.Keys)
                    {
                        gameObject.Active = false;
                        gameObject.Position = Position + m_menuElements[gameObject];
                    }
                    foreach (GameObject reward in m_menuControl.Elements)
                    {
                        reward.Active = false;
                    }
                    break;
                case MenuState.Open:
                    foreach (GameObject gameObject in m_menuElements.Keys)
                    {
                        gameObject.Active = true;
                        gameObject.Position = Position + m_menuElements[gameObject];
                    }
                    break;
                case MenuState.Closing:
                    break;
                default:
                    break;
            }
        }


        public override void Update()
        {
            // The base update runs first, so a switch to Open made this frame already allows input
            // below.
            base.Update();

            if (GetMenuState() == MenuState.Open)
            {
                if (GameInput.GetInput(GameInput.SpecialInput.LeftPressed))
                {
                    // Left from the first card wraps to the last; with three cards, index 0 goes
                    // to 2.
                    SetSelected(m_selectIndex > 0 ? m_selectIndex - 1 : m_nodes.Count - 1);
                }

                if (GameInput.GetInput(GameInput.SpecialInput.RightPressed))
                {
                    // Right from the last card wraps to the first; with three cards, index 2 goes
                    // to 0.
                    SetSelected(m_selectIndex < m_nodes.Count - 1 ? m_selectIndex + 1 : 0);
                }

                if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
                {
                    Close();
                }
            }
        }
    }
}
