using Dad;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Dad.tween;

namespace DadQuest.src.scenes
{
    /// <summary>
    /// Cutscene of a plane bobbing along a tween while clouds drift past.
    /// </summary>
    public class BridgePlaneScene : DQScene
    {
        private BridgeSequence m_bridgeSequence;

        private BridgePlane m_plane;
        private TweenInstance<Vector2> m_planeTween;

        private GameObject m_sky;
        private List<GameObject> m_clouds;

        public BridgePlaneScene(BridgeSequence _type)
        {
            m_bridgeSequence = _type;
        }

        private void SecondTweenOver(object sender, EventArgs e)
        {
            GoToScene();
        }

        public override void Update()
        {
            base.Update();

            // The plane bobs 16 pixels up and down on a sine wave, tilting in step with it.
            m_plane.Position = m_planeTween.Value + new Vector2(0, (float)Math.Sin(Time.TotalTime * 2) * 16);
            m_plane.Sprite.Rotation = (float)Math.Sin(Time.TotalTime * 2);

            // Clouds drift left at 500 pixels per second in the End sequence and right otherwise.
            Vector2 windDir = (m_bridgeSequence == BridgeSequence.End ? new Vector2(-500, 0) : new Vector2(500, 0));

            for (int i = 0; i < m_clouds.Count; i++)
            {
                m_clouds[i].Position += windDir * Time.DeltaTime;
            }
        }

        public void GoToScene()
        {
        }
    }
}
