/*
 * A shop slot that draws an item over a shadow and, while selected, bounces the item using two
 * float tweens that hand off to each other. SetSelected starts the upward tween, and its end
 * starts the downward one. When the downward tween ends, it either starts the upward tween again
 * or, if the item is no longer selected, sets the item and shadow back to their resting pose.
 * Update reads whichever tween m_tweenIndex points at and turns its value into the item's vertical
 * offset and the shadow's size and opacity. Deselecting does not cut a bounce short: the item
 * comes to rest only after it lands.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Dad;
using Dad.input;
using Dad.tween;

namespace DadQuest.src.menu
{
    public class ShopItem : MenuItem 
    {
        public float BounceAnimHeight;

        public src.inventory.ItemData ItemData { get { return m_itemData; } }

        public Dad.components.Sprite ShadowSprite { get { return m_shadowSprite; } }
        public Dad.components.Sprite ToySprite { get { return m_itemSprite; } }


        private Dad.components.Sprite m_itemSprite;
        private Dad.components.Sprite m_shadowSprite;

        /// <summary>
        /// Index into m_bounceTweens of the tween that Update follows: 0 is the upward tween, 1 the
        /// downward one.
        /// </summary>
        private int m_tweenIndex;
        private List<TweenInstance<float>> m_bounceTweens;

        private src.inventory.ItemData m_itemData;

        /// <summary>
        /// The item's art, twice its size, standing over an oval shadow; a null item is a sold-out
        /// slot and shows the empty-item art. Selected, it bounces 16 pixels up and back.
        /// </summary>
        public ShopItem(src.inventory.ItemData _itemData)
        {
            m_itemData = _itemData;
            // Negative because screen Y grows downward, so the bounce lifts the item.
            BounceAnimHeight = -16;

            m_itemSprite = new Dad.components.Sprite(_itemData != null ? _itemData.GetTexture2D() : Assets.GetTexture2D(TextureEnum.ToyShop_EmptyItem));
            m_itemSprite.CenterOrigin();
            m_itemSprite.Scale = Vector2.One * 2;

            // The shadow lies at the item's feet, in the resting pose DownTween_OnEnd gives it.
            m_shadowSprite = new Dad.components.Sprite(Assets.GetTexture2D(TextureEnum.Particle_Circle_24x24));
            m_shadowSprite.CenterOrigin();
            m_shadowSprite.Offset = new Vector2(0, m_itemSprite.ScaledHeight / 2);
            m_shadowSprite.Scale = new Vector2(2, .5f);
            m_shadowSprite.Color = new Color(Color.Black, .5f);

            // Drawn in the order added, so the item stands over its shadow.
            AddComponent(m_shadowSprite);
            AddComponent(m_itemSprite);

            // The tweens copy the height at this point. Up eases out from 0 to the height, and
            // down eases in with t*t back to 0, each over 0.25; the item therefore slows near the
            // top and speeds up into the ground.
            TweenInstance<float> upTween = new TweenInstance<float>(0f, BounceAnimHeight, 0.25f, Ease.QuadOut);
            upTween.OnEnd += UpTween_OnEnd;
            TweenInstance<float> downTween = new TweenInstance<float>(BounceAnimHeight, 0f, 0.25f, _t => _t * _t);
            downTween.OnEnd += DownTween_OnEnd;
            m_bounceTweens = new List<TweenInstance<float>> { upTween, downTween };
        }

        public override Rectangle GetBounds()
        {
            Vector2 topLeft = Position - m_itemSprite.ScaledSize / 2;
            return new Rectangle(topLeft.ToPoint(), m_itemSprite.ScaledSize.ToPoint());
        }

        private void DownTween_OnEnd(object sender, EventArgs e)
        {
            // Still selected when it lands, so it loops; otherwise the bounce ends here and the
            // item is put at rest.
            if(m_selected)
            {
                // goes back up
                m_tweenIndex = 0;
                StartTween(m_tweenIndex);
            }
            else
            {
                // These values match the constructor's pose, because Update stops writing once a
                // tween has completed.
                m_itemSprite.Offset = Vector2.Zero;
                m_shadowSprite.Scale = new Vector2(2, .5f);
                m_shadowSprite.Color = new Color(Color.Black, .5f);
            }
        }
        private void UpTween_OnEnd(object sender, EventArgs e)
        {

            // goes back down
            m_tweenIndex = 1;
            StartTween(m_tweenIndex);
        }

        private void StartTween(int _tweenIndex)
        {
            // Stopping and resetting first lets a tween that is still running, or already
            // finished, replay from its first value.
            Tween.StopFloat(m_bounceTweens[_tweenIndex]);
            Tween.ResetFloat(m_bounceTweens[_tweenIndex]);
            Tween.StartFloat(m_bounceTweens[_tweenIndex], 0); 
        }

        public override void Update()
        {
            base.Update();

            TweenInstance<float> currentTween = m_bounceTweens[m_tweenIndex];
            // After a tween completes, Update stops writing, so the last pose stays until the next
            // tween starts or DownTween_OnEnd sets the resting pose.
            if(!currentTween.Complete)
            {
                float ratio = DadMath.Normalize(currentTween.Value, BounceAnimHeight, 0f);
                // Only Y is driven by the tween; the X offset is kept as it was.
                m_itemSprite.Offset = new Vector2(m_itemSprite.Offset.X, currentTween.Value);
                // Shadow width is 3 - ratio, height 1 - 0.5*ratio and alpha 0.3 + 0.25*ratio. At
                // ratio 1 this gives (2, 0.5) at 0.55, close to the resting pose; at ratio 0 it
                // gives (3, 1) at 0.3.
                m_shadowSprite.Scale = new Vector2(3 - ratio, 1 - .5f * ratio);
                m_shadowSprite.Color = new Color(Color.Black, .3f + .25f * ratio);
            }
        }

        public override void SetSelected(bool _selected)
        {
            base.SetSelected(_selected);
            // Selecting always restarts the bounce from the ground; deselecting does nothing here
            // and is handled when the current downward tween ends.
            if(m_selected)
            {
                // goes back up
                m_tweenIndex = 0;
                StartTween(m_tweenIndex);
            }
        }
    }
}
