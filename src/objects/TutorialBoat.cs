/*
 * Solid boat that bobs on the water until the player stands on it. It then stops bobbing and
 * stacks the boat, the player's arm, the child and the player on render layers just above the
 * current chunk's "Water" tileset layer.
 */
using System;
using Dad;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using Dad.components;
using DadQuest.src.cutscenes;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class TutorialBoat : CollisionObject
    {
        private Tutorial_EndSequence m_endSequence;
        private bool m_bob = true;
        public TutorialBoat()
            : base()
        {

        }

        protected override Sprite CreateSprite()
        {
            this.m_sprite = new Sprite( Assets.GetTexture2D( TextureEnum.Object_Tutorial_Boat ) );
            this.m_sprite.CenterOrigin();

            return this.m_sprite;
        }

        protected override Collider CreateCollider()
        {
            // A 160x24 solid strip lying 40 to 64 pixels below the sprite's centre.
            HitBox collider = new HitBox( new Vector2( -80, 40 ), new Vector2( 160, 24 ) );
            this.CollisionTag = "solid";
            return collider;
        }

        public override void Update()
        {
            base.Update();

            if ( this.m_bob )
            {
                // The vertical offset swings between 0 and 8 pixels with total game time.
                this.m_sprite.Offset = new Vector2( 0, 4 + (float)Math.Cos( Time.TotalTime ) * 4f );
            }

            // Tests with a one-pixel upward offset for the player; m_bob is never set back to
            // true, so the bobbing stops for good.
            if (this.m_collider.Collide(new Vector2( 0, -1 ), "player") != null)
            {
                this.m_bob = false;
                this.m_sprite.Offset = Vector2.Zero;
                var player = PlayerManager.Player;
                var water = LevelManager.CurrentLevelScene.GetCurrentChunk().GetTilesetLayer( "Water" );
                int renderLayerStart = water.RenderLayer;
                // Layers counted from the water are boat +1, arm +2, child +3 and player +4, and
                // they are reapplied every frame the player stays aboard.
                player.RenderLayer = renderLayerStart + 4;
                player.Arm.RenderLayer = renderLayerStart + 2;
                player.StopArmLayerUpdate = true;

                if ( player.Child != null )
                {
                    player.Child.RenderLayer = renderLayerStart + 3;
                }

                this.RenderLayer = renderLayerStart + 1;
            }
        }
    }
}
