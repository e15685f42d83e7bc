/*
 * Handles the player's death. Entry stops all velocity, plays the dead animation and throws any
 * held object upward toward the facing side. When that animation ends, unless the TutorialDeath
 * flag is set, the HUD is hidden and a transparent full-screen box is added on a layer adjacent to
 * the player's. Update then darkens the box over time, and once more than two seconds have passed
 * it switches to a DeathScene built from the type given to SetDeathType.
 */
using Dad;
using Dad.components;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace DadQuest.src.player.states
{
    public class PlayerStateDead : PlayerState
    {
        private DeathType m_deathType;

        private float m_deathTimer;
        private Box m_fadeBox;

        public PlayerStateDead(Player _player) : base(_player, PlayerStateName.Dead)
        {
        }

        public override void Enter()
        {
            base.Enter();
            m_player.Physics.ZeroVelocity();
            m_player.Sprite.PlayAnimation("dead", true, 0);
            // A flipped sprite throws the held object at (-100, -300); otherwise it goes to (100,
            // -300).
            m_player.ObjectHolder.ReleaseHeld(Vector2.Zero, new Vector2(m_player.Sprite.Flippage == SpriteEffects.FlipHorizontally ? -100 : 100 , -300));
        }

        public void SetDeathType(DeathType _type)
        {
            m_deathType = _type;
        }

        public override void AnimationEnd(string _anim)
        {
            base.AnimationEnd(_anim);
            if (_anim == "dead" && !Flags.GetBool(FlagType.TutorialDeath) )
            {
                m_player.Scene.GetInstance("Hud").Visible = false;

                m_player.RenderLayer = -10001;
                GameObject fade = new GameObject();
                fade.RenderSetting.Type = RenderSettingType.Temporary;
                fade.AddComponent(m_fadeBox = new Box(Screen.Dimensions.ToPoint(), Color.Transparent));
                fade.RenderLayer = -10000;

                m_player.Scene.AddGameObject(fade);
                m_deathTimer = 0;


            }
        }

        public override void Update()
        {
            base.Update();
            // Only runs once the fade box exists. The alpha is the elapsed time in seconds, so the
            // box is half dark at 0.5 s and fully black from 1 s. HandleDeath follows after 2 s.
            if(m_fadeBox != null)
            {
                m_deathTimer += Time.DeltaTime;
                m_fadeBox.Color = new Color(Color.Black, m_deathTimer);
                if(m_deathTimer > 2)
                {
                    HandleDeath();
                }
            }
        }

        public void HandleDeath()
        {
            SceneManager.GotoScene(new DeathScene(m_deathType));            
        }
    }
}
