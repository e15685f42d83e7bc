/*
 * Base door that leads to a level tag, optionally in another region. InitState hands the state
 * name to InitDoor, which parses it as "Tag" or "Region|Tag" into m_targetRegion and
 * m_targetRegionTag. PostInit locks the door when no usable tag results, and HandleDoorTransfer
 * fades to black and loads the target. Open and close callbacks switch between the frame 1 and
 * frame 0 animations.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.objects
{
    public class TagDoor : Door
    {
        /// <summary>
        /// Raw target string, taken from the state name.
        /// </summary>
        protected string m_state;
        /// <summary>
        /// Tags string passed to InitState, stored unparsed.
        /// </summary>
        protected string m_tag;
        protected RegionEnum m_targetRegion;
        protected string m_targetRegionTag;

        public virtual void InitDoor(string _state, string _tag)
        {
            m_state = _state;
            m_tag = _tag;
            DetermineDoorTarget();
        }

        /// <summary>
        /// m_state must be non-null before this runs. "Y" gives the current region and tag Y; "X|Y"
        /// gives region X and tag Y. Three or more pieces leave the tag null, which PostInit then
        /// treats as locked.
        /// </summary>
        protected void DetermineDoorTarget()
        {
            RegionEnum region = LevelManager.CurrentRegion.Region;
            string tag = null;

            string[] region_tag = m_state.Split('|');
            if (region_tag.Length == 1)
            {
                tag = region_tag[0];
            }
            else if (region_tag.Length == 2)
            {
                // On a failed parse TryParse sets region to default(RegionEnum), not to the
                // current region.
                Enum.TryParse(region_tag[0], out region);
                tag = region_tag[1];
            }

            m_targetRegion = region;
            m_targetRegionTag = tag;
        }

        /// <summary>
        /// Same parsing as the instance method, applied to any string and returned as a value.
        /// </summary>
        public static LevelGotoTagInfo DetermineDoorTarget(string _tag)
        {
            RegionEnum region = LevelManager.CurrentRegion.Region;
            string tag = null;

            string[] region_tag = _tag.Split('|');
            if (region_tag.Length == 1)
            {
                tag = region_tag[0];
            }
            else if (region_tag.Length == 2)
            {
                Enum.TryParse(region_tag[0], out region);
                tag = region_tag[1];
            }

            return new LevelGotoTagInfo(region, tag);
        }



        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null) 
        {
            base.InitState(_stateName, _tags, _connections);
            // The state name becomes the target string and the tags become m_tag.
            InitDoor(_stateName, _tags);
        }

        public override void PostInit()
        {
            base.PostInit();
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Door);

            // Locks with no animation when parsing left no tag (for example "X|" or a three-part
            // string) or the tag equals the literal "TargetTag}".
            if (string.IsNullOrEmpty(m_targetRegionTag) || m_targetRegionTag == "TargetTag}")
            {
                LockImmediate();
            }
        }

        public override void HandleDoorTransfer()
        {
            LevelManager.GotoLevelRegionTransitionWithTag(m_targetRegion, m_targetRegionTag, TransitionEffect.FadeToBlack, 0.5f, true);
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_Desert_Gate), 160, 96);
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");
            
            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            // Starting at minus the origin makes the box cover the whole sprite frame around the
            // bottom-centre origin.
            m_hitbox = new HitBox(-m_sprite.Origin, m_sprite.Size);
            AddComponent(m_hitbox);
        }

        protected override void CreateInteraction()
        {
            // CanInteract gates whether the player may use the door.
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }

        // A door whose sprite is not animated (InvisibleTagDoor) has no frames to show.
        protected override void OnOpened()
        {
            AnimatedSprite?.PlayAnimation("OpenIdle");
        }

        protected override void OnOpenedImmediate()
        {
            AnimatedSprite?.PlayAnimation("OpenIdle");
        }

        protected override void OnClosed()
        {
            AnimatedSprite?.PlayAnimation("CloseIdle");
        }

        protected override void OnClosedImmediate()
        {
            AnimatedSprite?.PlayAnimation("CloseIdle");
        }
    }
}
