/*
 * Links a game object to a quest whose progress is kept in the global Flags store under one
 * FlagType. QuestInfo reads that flag back as a completion bool or as a parsed QuestState.
 * QuestComponent writes the flag, and CreateIndicator adds a QuestIndicator to the current scene
 * at the position of the interact box's owner.
 */
using System;
using System.Text;
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.objects;

namespace DadQuest.src.components
{
    public class QuestComponent : DQComponent
    {
        public QuestInfo QuestInfo;

        public QuestIndicator QuestIndicator;
        public PlayerInteractBox InteractBox;

        public QuestComponent( QuestInfo _questInfo )
        {
            this.QuestInfo = _questInfo;
        }

        /// <summary>
        /// Unlike the one-argument constructor, this one also spawns an indicator, so it relies on
        /// SceneManager.CurrentScene at construction time.
        /// </summary>
        public QuestComponent( QuestInfo _questInfo, PlayerInteractBox _interactBox, Vector2? _offset = null )
        {
            this.QuestInfo = _questInfo;
            this.QuestIndicator = this.CreateIndicator( _interactBox, _offset );
        }

        public QuestIndicator CreateIndicator(PlayerInteractBox _interactBox, Vector2? _offset = null)
        {
            // A null offset becomes Vector2.Zero.
            this.QuestIndicator = new QuestIndicator(_interactBox, this, _offset == null ? Vector2.Zero : (Vector2)_offset );
            SceneManager.CurrentScene.AddGameObject( this.QuestIndicator, _interactBox.GameObject.Position );

            // An indicator for an already completed quest starts hidden.
            if ( this.QuestInfo.QuestComplete )
            {
                this.QuestIndicator.Visible = false;
            }

            return this.QuestIndicator;
        }

        public void SetQuestState( QuestState _state )
        {
            // The state is stored as its enum name, so QuestState can parse it back.
            Flags.SetString( this.QuestInfo.QuestFlag, _state.ToString() );
        }

        public void CompleteQuest()
        {
            Flags.SetBool(this.QuestInfo.QuestFlag, true );
        }
    }

    public class QuestInfo
    {
        public FlagType QuestFlag;

        public bool QuestComplete
        {
            get { return Flags.GetBool( this.QuestFlag ); }
        }

        public QuestState QuestState
        {
            get 
            { 
                QuestState qs;
                // If the stored string does not parse, qs keeps its default value, the enum's zero
                // member.
                Enum.TryParse<QuestState>(Flags.GetString( this.QuestFlag ), out qs );
                return qs;
            }
        }

        public QuestInfo( FlagType _questFlag )
        {
            this.QuestFlag = _questFlag;
        }
    }
}
