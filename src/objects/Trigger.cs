/*
 * Invisible player-presence triggers whose behaviour comes from words in the tag, matched
 * case-insensitively. "toggle" makes the state follow whether the player overlaps. "once" and the
 * default fire on first overlap, and "temp" turns off persistence. The subclasses differ only in
 * having a larger hitbox.
 */
using System;
using System.Linq;
using Dad;
using DadQuest.src.player;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class Trigger : PassiveButtonBase
    {
        private bool Persistent { get { return !this.Tag.ToLower().Contains( "temp" ); } }

        public Trigger()
            : base()
        {
        }

        protected override void CreateHitBox()
        {
            // A 64x64 box with its bottom-centre at the trigger's position; each subclass keeps
            // this anchoring at 96, 128 and 160.
            m_hitbox = new HitBox( -32, -64, 64, 64 );
            AddComponent( m_hitbox );
        }

        public override void Update()
        {
            base.Update();

            if ( !this.Tag.ToLower().Contains( "toggle" ) )
            {
                if ( !this.m_used && this.m_hitbox.Collide( "player" ) != null )
                {
                    if ( this.Tag.ToLower().Contains( "once" ) )
                    {
                        if (!m_used) { ToggleState( true ); }
                    }
                    else
                    {
                        // Persistent unless the tag contains "temp"; "once" triggers always pass
                        // true.
                        this.ToggleState(this.Persistent);
                    }
                }
            }
            else
            {
                if ( this.m_hitbox.Collide( "player" ) != null )
                {
                    // The state only changes on entering or leaving, not on every frame the player
                    // stays inside.
                    if ( !this.m_state ) { this.SetState( true, this.Persistent ); }
                }
                else
                {
                    if ( this.m_state ) { this.SetState( false, this.Persistent ); }
                }
            }
        }
    }

    public class Trigger3x3 : Trigger
    {

        public Trigger3x3()
            : base()
        {
        }


        protected override void CreateHitBox()
        {
            m_hitbox = new HitBox( -48, -96, 96, 96 );
            AddComponent( m_hitbox );
        }
    }

    public class Trigger4x4 : Trigger
    {

        public Trigger4x4()
            : base()
        {
        }

        protected override void CreateHitBox()
        {
            m_hitbox = new HitBox( -64, -128, 128, 128 );
            AddComponent( m_hitbox );
        }
    }

    public class Trigger5x5 : Trigger
    {

        public Trigger5x5()
            : base()
        {
        }

        protected override void CreateHitBox()
        {
            m_hitbox = new HitBox( -80, -160, 160, 160 );
            AddComponent( m_hitbox );
        }
    }
}
