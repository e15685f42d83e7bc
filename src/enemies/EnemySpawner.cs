/*
 * Turns an enemy into a spawner for the objects it is connected to. InitState wraps the
 * connections in a GameObjectSpawnerComponent and wires OnSpawn and a smoke-burst effect into it.
 * It also records which of the connections are enemies. PostInit then hides the connected objects
 * so the component can reveal them later. AllEnemiesDead lets callers ask whether every recorded
 * enemy has died.
 */
namespace DadQuest.src.enemies 
{
    using components;
    using Dad;
    using Dad.components;
    using Dad.tween;
    using events;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class EnemySpawner : Enemy
    {
        //Spawn info
        public GameObjectSpawnerComponent Spawner;
        public List<Enemy> SpawnedEnemies;

        public EnemySpawner() : base(null)
        {
            
        }

        #region Init

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);
            // Without connections, no spawner component or enemy list is made, so Spawner and
            // SpawnedEnemies stay null.
            if (_connections != null)
            {
                Spawner = new GameObjectSpawnerComponent(_connections, _tags, false, OnSpawn);
                Spawner.OnSpawnEffect = HandleSpawnEffect;
                AddComponent(Spawner);

                //Init spawned enemy list
                SpawnedEnemies = new List<Enemy>();
                // Only connections that are Enemy instances are tracked. Other connected objects
                // still go to the spawner but are never counted by AllEnemiesDead.
                for (int i = 0; i < Connections.Length; i++)
                {
                    if (Connections[i] is Enemy)
                    {
                        SpawnedEnemies.Add((Enemy)Connections[i]);
                    }
                }
            }
            
        }

        public override void DefineParticles()
        {
            base.DefineParticles();

            //Burst
            {
                AnimatedParticleDefinition burst_particle = new AnimatedParticleDefinition(global::DadQuest.Assets.GetTexture2D(TextureEnum.Particle_Smoke_Burst), new Point(96, 96), new int[] { 0, 1, 2, 3, 4 });
                // Pools ten 96 by 96 smoke-burst particles that play frames 0 to 4;
                // HandleSpawnEffect draws from this pool.
                m_particleEmitter.CreatePool("smokeBurst", burst_particle, 10);
            }
        }

        public override void PostInit()
        {
            base.PostInit();

            if (Spawner != null)
            {
                Spawner.HideGameObjects();
            }

            //Leave space for any other enemies they are spawning
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.Enemy) - 10;
        }

        #endregion

        public virtual void OnSpawn()
        {
        }

        /// <summary>
        /// Returns true as soon as no tracked enemy is Alive, which includes an empty list. It
        /// needs InitState to have run with connections, because SpawnedEnemies is null otherwise.
        /// </summary>
        public bool AllEnemiesDead()
        {
            var count = SpawnedEnemies.Count;
            for (int i = 0; i < count; i++)
            {
                if (SpawnedEnemies[i].Alive)
                {
                    return false;
                }
            }
            return true;
        }

        protected virtual void HandleSpawnEffect(Vector2 _position)
        {

            var info = new Dad.components.AnimatedParticleInitInfo(0.2f, 12, false, true);
            this.m_particleEmitter.Emit("smokeBurst", _position, info);

        }
    }
}
