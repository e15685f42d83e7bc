using Dad;
using Dad.input;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest.src.menu
{
    /// <summary>
    /// The menu stack represents a vertical stack of menu options.
    /// </summary>
    public class MenuStack : GameObject
    {
        /// <summary>
        /// Vertical distance between options; option i sits at i * 60 below the stack's position.
        /// </summary>
        protected float m_spacing = 60;
        private List<MenuOption> m_options;
        private bool m_enabled;
        private int m_selectIndex;

        /// <summary>
        /// Represents whether or not this menu stack is active.
        /// </summary>
        public bool Enabled
        {
            get 
            { 
                return m_enabled; 
            }
            set
            {
                m_enabled = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MenuStack():base()
        {
            m_options = new List<MenuOption>();
        }

        /// <summary>
        /// Implementation of the Added() method.
        /// </summary>
        public override void Added()
        {
            base.Added();

            //Add any unaded components when the menu stack is added to the scene.
            //This is very important or else when the scene is added later, this addition will conflict.
            for( int i = 0; i < m_options.Count; ++i )
            {
                if( m_options[i].Scene == null )
                {
                    base.Scene.AddGameObject( m_options[i] );
                }
            }
        }

        /// <summary>
        /// Returns a reference to a particular menu option via index.
        /// </summary>
        public MenuOption GetMenuOption( int i )
        {
            return m_options[i];
        }

        /// <summary>
        /// Adds a menu option to the end of the stack.
        /// </summary>
        /// <param name="_menuOption">The menu option to append</param>
        public void AddMenuOption( MenuOption _menuOption )
        {
            m_options.Add( _menuOption );

            // While the stack is enabled, clicking any option confirms whatever index is currently
            // selected, which hover has already moved to the clicked option.
            _menuOption.MouseInput.Clicked = () => { if( m_enabled ) ConfirmSelection(); };
        }

        /// <summary>
        /// Performs the logic for currently selecting a menu option.
        /// </summary>
        public void ConfirmSelection()
        {
            // Throws if the stack has no options, since the index is used without a bounds check.
            if( m_options[m_selectIndex].ConfirmHandler != null )
            {
                m_options[m_selectIndex].ConfirmHandler();
            }
        }

        /// <summary>
        /// Implementation of the Update() method.
        /// </summary>
        public override void Update()
        {
            base.Update();

            //Update all of the options positions
            for( int i = 0; i < m_options.Count; ++i )
            {
                //More room for the selected option
                m_options[i].Position = Position + new Vector2( i == m_selectIndex ? 8 : 0, i * m_spacing );
                // Selection visuals are reset every frame from the index, even while the stack is
                // disabled.
                m_options[i].SetSelected( i == m_selectIndex );
            }

            if( m_enabled )
            {
                int lastSelectIndex = m_selectIndex;

                for( int i = 0; i < m_options.Count; ++i )
                {
                    // Hovering over an unselected option moves the selection to it; if several are
                    // hovered, the last one in the list wins.
                    if( !m_options[i].Selected && m_options[i].MouseInput.MouseHover )
                    {
                        m_options[i].SetSelected( true );

                        m_selectIndex = i;
                    }
                }

                //When up is pressed...
                if (GameInput.GetInput( GameInput.SpecialInput.UpPressed ) )
                {
                    //Go up
                    m_selectIndex = Math.Max( 0, m_selectIndex - 1 );
                }

                //When down is pressed...
                if (GameInput.GetInput( GameInput.SpecialInput.DownPressed ) )
                {
                    //Go down
                    m_selectIndex = Math.Min( m_options.Count - 1, m_selectIndex + 1 );
                }

                //When confirm is pressed...
                if (GameInput.GetInput( GameInput.SpecialInput.ConfirmPressed ) )
                {
                    //Confirm the selection
                    ConfirmSelection();
                }

                // The sound plays only once per frame, even when hover and a key both changed the
                // index.
                if( m_selectIndex != lastSelectIndex )
                {
                    //If the select index changes, play that sound effect thing
                    Audio.PlaySound( DadMath.Choose( SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3 ), 0.25f );
                }
            }
        }
    }
}
