/*
 * Shop version of a toy pedestal: a numeric tag sets the price, and a connected ShopkeeperNPC
 * handles the sale. Taking the toy asks the shopkeeper to confirm, or to refuse for lack of gravel
 * or lack of the toy bag. Only the shopkeeper's call to Purchase takes the gravel and hands over
 * the toy through the base pedestal.
 */
using System;
using Dad;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using DadQuest.src.inventory;
using DadQuest.src.npc;
using Dad.components;

namespace DadQuest.src.objects
{
    public class ToyShopPedestal : ToyPedestal
    {
        public ShopkeeperNPC Shopkeeper;
        public TextBox Text;
        public int Cost;
        public ItemData ShopToy;

        protected override Sprite CreateSprite()
        {
            this.m_sprite = new AnimatedSprite( Assets.GetTexture2D( TextureEnum.Object_ShopPedestal ), 64, 64 );
            // Both halves of the 64x64 frame are 32, so the origin is the bottom-centre.
            this.m_sprite.Origin = new Vector2( this.m_sprite.HalfHeight, this.m_sprite.Height );
            this.AnimatedSprite.AddAnimation( "NotPurchased", 0 );
            this.AnimatedSprite.AddAnimation( "Purchased", 1 );
            this.AnimatedSprite.PlayAnimation( "NotPurchased" );

            return this.m_sprite;
        }

        protected override void CheckTag(string _tag)
        {
            base.CheckTag(_tag);
            // Only a numeric tag sets Cost.
            int cost;
            if ( int.TryParse( _tag, out cost ) )
            {
                this.Cost = cost;
            }
        }

        protected override void CheckConnection(DQGameObject _gameObject)
        {
            base.CheckConnection(_gameObject);
            // Only a shopkeeper connection sets Shopkeeper.
            ShopkeeperNPC shopkeeper = _gameObject as ShopkeeperNPC;
            if ( shopkeeper != null )
            {
                this.Shopkeeper = shopkeeper;
            }
        }

        public override void PostInit()
        {
            base.PostInit();

            // An already obtained toy shows no price and uses the purchased frame.
            this.Text = new TextBox( Assets.GetSpriteFont( FontEnum.Default_Bold ), (this.Data.Obtained ? "" : this.Cost.ToString()), Color.Black );
            if ( this.Data.Obtained )
            {
                this.AnimatedSprite.PlayAnimation( "Purchased" );
            }

            this.Text.Size = new Vector2( 56, 16 );
            this.Text.Alignment = Alignment.Left;
            this.Text.Offset = new Vector2( -28, -40 );
            // The 56x16 price box is centred horizontally on the pedestal, 40 pixels up, and
            // tilted by -10 degrees.
            this.Text.Rotate( MathHelper.ToRadians( -10 ) );
            this.AddComponent( this.Text );

            this.AddComponent( new DadQuest.src.components.HudContextNode( DadQuest.src.hud.Hud.HudElementType.Gravel, new DadQuest.src.components.HudDistanceCheck( Screen.Dimensions / 4 ) ) );
        }

        public override void TakeObject()
        {
            // Without a shopkeeper, or once the toy is obtained, taking does nothing.
            if ( this.Shopkeeper != null && !this.Data.Obtained )
            {
                if ( Flags.GetBool( FlagType.ShopkeeperVerified ) == true )
                {
                    // For example, with 30 gravel a 25-gravel toy goes to confirmation, while with
                    // 20 gravel the shopkeeper gives the cannot-afford dialogue.
                    if ( DadStats.Dad.Gravel >= this.Cost )
                    {
                        this.Shopkeeper.TryBuy( this );
                    }
                    else
                    {
                        this.Shopkeeper.CannotAfford( this );
                    }
                }
                else
                {
                    this.Shopkeeper.NoToyBag( this );
                }
            
            }
        }

        public void Purchase()
        {
            DadStats.Dad.Gravel -= this.Cost;
            // Runs the toy pedestal's TakeObject, which fires ItemReceived, bypassing this class's
            // shopkeeper routing.
            base.TakeObject();
            this.Text.Text = "---";
            this.AnimatedSprite.PlayAnimation( "Purchased" );
        }

        protected override void PlacePedestalObject()
        {
            if ( this.PedestalObject != null )
            {
                // Stands the toy on top of the pedestal's hitbox.
                this.PedestalObject.Position = new Vector2( this.Position.X, this.m_hitbox.Bounds.Top );
            }
        }
    }
}
