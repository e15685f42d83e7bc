/*
 * Breakable debris that tells the tagged desert child crate it was broken, unless the child has
 * been spoken to. One tagged piece also drops the blackened access card while that card has not
 * been obtained. The crate is looked up by tag after initialisation, and horizontal friction slows
 * each piece every frame.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;

using DadQuest.src.components;

using DadQuest.src.objects.pickups;
using DadQuest.src.levelgeneration;
using DadQuest.src.cutscenes;

namespace DadQuest.src.objects
{
    public class DesertChildDebris : BreakableCrate
    {
        #region Attribute

        private DesertChildCrate m_crate;
        #endregion

        #region Init

        public override void PostInit()
        {
            base.PostInit();
            // The as cast yields null when no object has that tag or the object found is not a
            // DesertChildCrate.
            m_crate = LevelManager.CurrentLevelScene.FindGameObjectWithTag("DesertChildCrate") as DesertChildCrate;
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_DesertChildDebris_0));
            m_sprite.CenterOrigin();
            return m_sprite;
        }
        #endregion

        #region Update

        public override void Update()
        {
            base.Update();

            m_physicsBody.ApplyFriction(Axis2D.Horizontal, 5.0f);
        }
        #endregion

        #region Functions

        public override void Destroy()
        {
            base.Destroy();

            if (Flags.GetString(FlagType.SavedDesertChild) != "SpokenTo")
            {
                m_crate.HeardDebrisBroken();
            }
        
            // PickUpBlackenedKeyCard sets this flag on collection, so the card drops from later
            // breaks only until it has been picked up.
            if(!Flags.GetBool(FlagType.ObtainedBlackenedAccessCard))
            {
                if (Tag == "Heirloom_Blackened_Access_Card")
                {
                    if(!PoolManager.CheckIfPoolExists("PickUp"))
                    {
                        PoolManager.CreatePool("PickUp");
                    }

                    PickUpBlackenedKeyCard keycard = PoolManager.Spawn<PickUpBlackenedKeyCard>("PickUp", new Vector2(Position.X, m_hitbox.Bounds.Top));
                    keycard.Physics.Velocity = new Vector2(250.0f, -300.0f);
                }
            }
        }
        #endregion

    }
}
