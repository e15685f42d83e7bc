/*
 * Plays a short flight scene: a sky stretched over the screen, four drifting clouds and a plane
 * that bobs and rocks as it crosses. Two chained tweens move the plane from off the left edge to
 * the middle, then from the middle off the right edge. The end of the second leg switches level.
 * The BridgeSequence passed in sets the clouds' wind direction and the region the flight ends in.
 */
using Dad;
using Dad.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Dad.tween;

namespace DadQuest.src.scenes
{
    public class BridgePlaneScene : DQScene
    {
        /// <summary>
        /// Read in Update for the cloud direction and in GoToScene for the destination.
        /// </summary>
        private BridgeSequence m_bridgeSequence;

        private BridgePlane m_plane;
        private TweenInstance<Vector2> m_planeTween;

        private GameObject m_sky;
        private List<GameObject> m_clouds;

        public BridgePlaneScene(BridgeSequence _type)
        {
            m_bridgeSequence = _type;
        }

        /// <summary>
        /// Duration given to each of the two flight tweens.
        /// </summary>
        private const float FlightTime = 2f;

        /// <summary>
        /// The sky, a few clouds and the plane, which flies in to the middle of the screen and
        /// then on out of it; at the end of the second leg the flight lands (GoToScene).
        /// </summary>
        public override void Init()
        {
            base.Init();

            m_sky = new GameObject("sky");
            m_sky.RenderSetting.Type = RenderSettingType.Screen;
            Sprite sky = new Sprite(Assets.GetTexture2D(TextureEnum.Background_Bridge_Sky));
            // Scales the texture to the screen on both axes, stretching it if the aspect ratios
            // differ.
            sky.Scale = Screen.Dimensions / new Vector2(sky.Width, sky.Height);
            m_sky.AddComponent(sky);
            AddGameObject(m_sky, Vector2.Zero);

            m_clouds = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                GameObject cloud = new GameObject("cloud");
                cloud.RenderSetting.Type = RenderSettingType.Screen;
                cloud.AddComponent(new Sprite(Assets.GetTexture2D(TextureEnum.Background_Bridge_Clouds)));
                // Cloud i starts i quarters across and 15% + 20%·i down, so the four clouds sit at
                // 0, 25, 50 and 75% across and 15, 35, 55 and 75% down.
                AddGameObject(cloud, new Vector2(Screen.Width * i / 4f, Screen.Height * (0.15f + 0.2f * i)));
                m_clouds.Add(cloud);
            }

            m_plane = new BridgePlane();
            m_plane.RenderSetting.Type = RenderSettingType.Screen;
            Vector2 middle = Screen.Dimensions / 2;
            // Half a screen plus a sprite width: since the sprite's origin is centered, the plane
            // starts at x = -width and ends at screen width + width, fully out of view both times.
            Vector2 offScreen = new Vector2(Screen.Width / 2 + m_plane.Sprite.Width, 0);
            AddGameObject(m_plane, middle - offScreen);

            m_planeTween = new TweenInstance<Vector2>(middle - offScreen, middle, FlightTime);
            // The second leg is created only when the first ends, and it replaces m_planeTween so
            // Update follows the new tween.
            m_planeTween.OnEnd += delegate
            {
                m_planeTween = new TweenInstance<Vector2>(middle, middle + offScreen, FlightTime);
                m_planeTween.OnEnd += SecondTweenOver;
                Tween.StartVector2(m_planeTween, 0f);
            };
            Tween.StartVector2(m_planeTween, 0f);
        }

        private void SecondTweenOver(object sender, EventArgs e)
        {
            GoToScene();
        }

        public override void Update()
        {
            base.Update();

            // Adds a vertical bob of up to 16 pixels either way to the tweened path; the rotation
            // uses the same sine, so the plane tilts in time with the bob.
            m_plane.Position = m_planeTween.Value + new Vector2(0, (float)Math.Sin(Time.TotalTime * 2) * 16);
            m_plane.Sprite.Rotation = (float)Math.Sin(Time.TotalTime * 2);

            // Clouds move 500 times DeltaTime per frame, leftward for the End sequence and
            // rightward otherwise.
            Vector2 windDir = (m_bridgeSequence == BridgeSequence.End ? new Vector2(-500, 0) : new Vector2(500, 0));

            for (int i = 0; i < m_clouds.Count; i++)
            {
                m_clouds[i].Position += windDir * Time.DeltaTime;
            }
        }

        /// <summary>
        /// A flight from elsewhere lands at the bridge; one that takes off from the bridge flies
        /// home to the suburbs.
        /// </summary>
        public void GoToScene()
        {
            // Only TAKE_OFF goes to the suburbs; every other sequence, End included, goes to the
            // bridge's BridgeStart tag.
            if (m_bridgeSequence == BridgeSequence.TAKE_OFF)
                LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Suburbs, "PilotPlane", TransitionEffect.FadeToWhite, 1f);
            else
                LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Bridge, "BridgeStart", TransitionEffect.FadeToWhite, 1f);
        }
    }
}
