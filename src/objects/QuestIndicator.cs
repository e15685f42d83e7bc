using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using DadQuest.src.components;
using DadQuest.src.ui;

namespace DadQuest.src.objects
{
    public class QuestIndicator : InteractionIndicator
    {
        public QuestComponent Quest;

        public QuestIndicator( PlayerInteractBox _interactBox, QuestComponent _quest , Vector2 _offset ) 
            : base( _interactBox, _offset )
        {
            this.Quest = _quest;
        }

        /// <summary>
        /// Shows the marker only while the quest flag does not read as complete.
        /// </summary>
        protected override bool DefaultCanDisplayInteractionIndicator()
        {
            //The default is to display an interaction sprite if the quest is not complete but this will change based on what type of indicator we want
            return !this.Quest.QuestInfo.QuestComplete;
        }

        /// <summary>
        /// Left empty on purpose: the animated sprite is built in CreateSprite instead.
        /// </summary>
        protected override void InitSprite(TextureEnum _tex)
        {
            //This is empty to nullify the base class because there is a new method for setting up the animated sprite
        }

        protected override Sprite CreateSprite()
        {
            // The sheet is cut into 10x20 frames; frame indices 0-3 map one-to-one to the
            // QuestState names below.
            this.m_sprite = new AnimatedSprite( Assets.GetTexture2D( TextureEnum.QuestMarkers ), 10, 20 );
            this.AnimatedSprite.CenterOrigin();

            // Animation names are the QuestState enum names so Update can play the state straight
            // from the flag string.
            this.AnimatedSprite.AddAnimation( QuestState.UnlockedQuestWaiting.ToString(), 0 );
            this.AnimatedSprite.AddAnimation( QuestState.LockedQuestWaiting.ToString(), 1 );
            this.AnimatedSprite.AddAnimation( QuestState.StartedQuest.ToString(), 2 );
            this.AnimatedSprite.AddAnimation( QuestState.CompletedQuest.ToString(), 3 );

            this.AnimatedSprite.PlayAnimation( QuestState.UnlockedQuestWaiting.ToString() );

            return this.AnimatedSprite;
        }

        public override void Update()
        {
            base.Update();
            // Replays every frame from the quest flag; PlayAnimation is expected to ignore a
            // repeat of the current animation.
            this.AnimatedSprite.PlayAnimation( this.Quest.QuestInfo.QuestState.ToString() );
        }

        public override void ChangeSprite(TextureEnum _texture)
        {
            base.ChangeSprite( _texture );
        }
    }
}
