/*
 * Egg-warrior attack: plays shoot, spawns an egg below itself when that animation ends, plays
 * recoil, and returns to Fly when recoil ends. Meanwhile it steers horizontally toward the player
 * while the player is within AttackRangeX, and passes zero to the horizontal drive otherwise.
 * Unlike the eggman's attack, it resets no shoot delay on exit.
 */
using System;
using DadQuest.src.enemies.enemies.eggman;
using DadQuest.src.enemies.enemies.eggwarrior;
using Microsoft.Xna.Framework;


namespace DadQuest.src.enemies.enemies.eggwarrior.states {
    public class EnemyEggWarriorStateShoot : EnemyEggWarriorState{

        private bool m_exit;
        private int m_flyDir;

        public EnemyEggWarriorStateShoot(EnemyEggWarrior _eggman) : base(_eggman, EnemyEggWarriorStateName.Shoot){
        }

        public override void Enter(){
            base.Enter();
            m_eggman.Sprite.PlayAnimation("shoot", true);
            // Cleared on each entry because the state object is reused for every attack.
            m_exit = false;
        }

        public override void Update(){
            base.Update();

            if (m_eggman.Player != null && Math.Abs(m_eggman.Player.Position.X - m_eggman.Position.X) < EnemyEggWarrior.MoveStats.AttackRangeX){
                if (m_eggman.Player.Position.X < m_eggman.Position.X){
                    m_flyDir = -1;
                }
                else {
                    m_flyDir = 1;
                }
            }
            else {
                // A direction of 0 passes zero force and zero target speed to ApplyForceUntil.
                m_flyDir = 0;
            }

            m_eggman.Physics.ApplyForceUntil(Dad.Axis2D.X, EnemyEggWarrior.MoveStats.FlyAccel.X * m_flyDir, EnemyEggWarrior.MoveStats.FlySpeed.X * m_flyDir, .0001f);
        }

        public override void AnimationEnd(string _anim){
            base.AnimationEnd(_anim);

            if (_anim == "shoot"){
                Shoot();
            }
            else if (_anim == "recoil") {
                m_exit = true;
            }
        }

        public void Shoot(){
            m_eggman.Sprite.PlayAnimation("recoil", true);

            // Spawned half the sprite height below the center and sent straight down at
            // ShootSpeed, carrying the first damage value.
            var egg = Dad.PoolManager.Spawn<EnemyEggmanEgg>("EnemyEggmanEgg", m_eggman.Position + Vector2.UnitY * m_eggman.Sprite.Height/2);
            egg.Init(new Vector2(0, EnemyEggWarrior.MoveStats.ShootSpeed), m_eggman.EnemyData.Damage[0]);
        }

        public override Dad.components.State CheckStateChange(){
            if (m_exit){
                return m_eggman.GetState((int)EnemyEggWarriorStateName.Fly);
            }

            return base.CheckStateChange();
        }
    }
}
