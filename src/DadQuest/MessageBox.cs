/*
 * Draws a resizable nine-slice speech box that wraps a message into pages and types each page out
 * letter by letter. Init resets a pooled box, copies the current MessageBoxSize into the maximum
 * size, and calls BuildMessage, which splits the text into words, wraps them into lines and pages,
 * and sizes the box to the first page. Each Update then eases the box size toward the measured
 * text, places the box from its alignment and anchor, types out letters on an alarm, and shrinks
 * and returns the box to the pool after Close. Next drives input: it first finishes the current
 * page, then turns pages, and closes after the last one. MessageBoxSize and padding must be set
 * before Init, because wrapping and size limits read them from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Dad.components;
using DadQuest.src.message;

namespace DadQuest
{
    /// <summary>
    /// Position is rewritten every frame from m_centeredPos plus an alignment offset, so callers
    /// move a live box through SetPosition or CenterPosition rather than Position.
    /// </summary>
    public class MessageBox : Dad.GameObject
    {
        //=============================================================================================================
        //Vars
        //=============================================================================================================


        //============
        //public
        //============
        TextBox m_displayBox;
        public TextBox DisplayBox
        {
            get { return m_displayBox; }
        }
        public string Text
        {
            // Setting Text only stores the message; it is wrapped into pages only when
            // BuildMessage runs (through Init or SetMessage).
            get { return m_fullMessage; }
            set { m_fullMessage = value; }
        }

        public int TotalPages
        {
            get { return m_pages.Count; }
        }
        /// <summary>
        /// BuildMessage always adds at least one page, so after a build this is 0 or more.
        /// </summary>
        public int LastPage { get { return TotalPages - 1; } }

        public int Page
        {
            get { return m_page; }
            // The setter changes the index only; the shown text changes through SetPage or
            // NextPage.
            set { m_page = value; }
        }

        /// <summary>The box's size, as MessageBoxSize.</summary>
        public Vector2 Size
        {
            get { return m_messageBoxSize; }
        }

        public Vector2 MessageBoxSize
        {
            // This is the offset of the right and bottom border pieces, so the drawn box is this
            // size plus m_cornerSize on each axis. Init copies it into m_defaultMessageSize, the
            // largest size the box may reach.
            get { return m_messageBoxSize; }
            set { m_messageBoxSize = value; }
        }
        /// <summary>
        /// The point the box is aligned to. Center adds LocalAnchorOffset to it each frame to get
        /// the box's top-left Position.
        /// </summary>
        public Vector2 CenterPosition
        {
            get { return m_centeredPos; }
            set { m_centeredPos = value; }
        }

        public MessageBoxTail MessageBoxTail
        {
            get { return m_messageBoxTail; }
        }

        /// <summary>
        /// MessageRect has the current size without the corner, TargetMessageRect has the size the
        /// box is easing toward (corner included) placed by TargetAlign, and CurrentMessageRect has
        /// the current size with the corner included.
        /// </summary>
        public Rectangle MessageRect;
        public Rectangle TargetMessageRect;
        public Rectangle CurrentMessageRect;

        //============
        //private
        //============

        string m_displayText;
        /// <summary>
        /// Index of the next character of m_displayText that TypeOut will append to the display
        /// box.
        /// </summary>
        int m_buildPos;
        Vector2 m_messageBoxSize;

        /// <summary>
        /// Largest box size and the bounds used for wrapping lines and counting lines per page; set
        /// from m_messageBoxSize in Init.
        /// </summary>
        private Vector2 m_defaultMessageSize;
        /// <summary>
        /// Smallest size UpdateSizeLerp lets the box shrink to; zeroed once closing starts so the
        /// box can collapse.
        /// </summary>
        private Vector2 m_minSize = new Vector2(0, 0);

        private int m_leftPadding;
        private int m_rightPadding;
        private int m_topPadding;
        /// <summary>
        /// Padding feeds layout in several places: right padding narrows the wrap width, bottom
        /// padding reduces lines per page, left and right padding widen the box, and left and top
        /// padding are passed on to the display box.
        /// </summary>
        private int m_bottomPadding;

        string m_fullMessage = "";

        //Sprites
        Sprite m_upperLeftImage;
        Sprite m_leftImage;
        Sprite m_lowerLeftImage;
        Sprite m_upperMiddleImage;
        Sprite m_lowerMiddleImage;
        Sprite m_upperRightImage;
        Sprite m_rightImage;
        Sprite m_lowerRightImage;
        Sprite m_centerImage;
        Sprite m_smallBox;

        /// <summary>
        /// The border texture is read as a three-by-three grid of cells of this size; with 16,
        /// corner cells start at 0 and at 3*16-16 = 32, and edge strips are one pixel taken from
        /// the middle cell at 16.
        /// </summary>
        int m_cornerSize = 16;
        /// <summary>
        /// Lerp factor per second used when easing the box size; at 10 and a 1/60 s frame, the box
        /// covers about a sixth of the remaining gap each frame.
        /// </summary>
        float m_sizeSpeed = 10f;
        /// <summary>
        /// Measured pixel size of the current page's text; UpdateSizeLerp eases the box toward it,
        /// and closing lerps it to zero to shrink the box.
        /// </summary>
        Vector2 m_savedTextSize;


        //Aligning
        Vector2 m_centeredPos;
        public Dad.GameObject AnchorObject;
        public Vector2 AnchorOffset = new Vector2(0, 0);
        /// <summary>
        /// Offset from m_centeredPos to the top-left of the box, recomputed every frame by Align
        /// from the alignment and the current size.
        /// </summary>
        Vector2 LocalAnchorOffset = new Vector2(0, 0);
        Vector2 TargetAnchorOffset = new Vector2(0, 0);

        //values
        float m_borderScaleMod = 1f;
        TextureEnum m_borderTexture = TextureEnum.textBoxSliceSpriteRound;

        ///<summary> 
        ///Messesage Tail Stuff
        ///</summary>
        MessageBoxTail m_messageBoxTail;

        //values
        float m_timePerTypeout = 0.05f;
        /// <summary>
        /// TypeOut runs this many times per Update.
        /// </summary>
        int m_lettersPerFrame = 1;
        /// <summary>
        /// True once the whole current page is shown; Next reads it to decide between finishing the
        /// page and turning it.
        /// </summary>
        bool m_complete = false;
        /// <summary>
        /// Set by Close; while true, Update shrinks the box and, once small enough, returns it to
        /// the pool.
        /// </summary>
        bool m_close = false;

        //timers
        Dad.Alarm m_localTimer;

        //values
        public bool AutoAdvance = false;

        /// <summary>
        /// While true, the next BuildMessage captures the center from Position and snaps the box to
        /// the text size instead of easing it.
        /// </summary>
        bool m_isNewMessageBox = true;
        /// <summary>
        /// Subtracted from the target height so the box sits slightly tighter under the last line.
        /// </summary>
        int m_bottomTrim = 4;
        MessageAlignment m_boxAlignment = MessageAlignment.TopLeft;
        /// <summary>
        /// Seconds the alarm waits after a fully typed page before AutoAdvance calls Next.
        /// </summary>
        float m_pageTurnTime = 5f;
        /// <summary>
        /// False until the first Update; SetPosition moves Position before that and CenterPosition
        /// after it, because Center overwrites Position every frame.
        /// </summary>
        bool m_recivedFrame = false;

        //lists
        List<string> m_pages;

        //pages
        int m_page = 0;

        //Text Changing values
        bool m_changeFont = false;
        /// <summary>
        /// Font waiting to be applied at the next SetPage or NextPage, so the current page keeps
        /// the font it was measured with.
        /// </summary>
        FontEnum m_nextFont;

        //==============
        //Small Talk Noise
        MessageStyle m_messageStyle = MessageStyle.Dialogue;
        /// <summary>
        /// In Dialogue style, the letter counter m_currentSoundSpaceing wraps back to 0 once it
        /// reaches this count.
        /// </summary>
        int m_typeSoundSpaceing = 6;
        int m_currentSoundSpaceing = 0;
        //==============

        public bool Complete
        {
            get { return m_complete; }
        }

        //public
        public Dad.Alarm LocalTimer
        {
            get { return m_localTimer; }
        }

        public override Vector2 Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public MessageAlignment BoxAlignment
        {
            get { return m_boxAlignment; }
        }
        public bool StartReady
        {
            get { return m_startReady; }
            set { m_startReady = value; }
        }

        /// <summary>
        /// When false, UpdateSizeInstant starts the box at zero size so it grows in, instead of
        /// snapping to the text size with the page typed out.
        /// </summary>
        bool m_startReady = true;

        /// <summary>
        /// Set by Next: true only when Next was called on the last, fully typed page and so closed
        /// the box.
        /// </summary>
        public bool DoneAndComplete = false;

        //=============================================================================================================
        //Constructor
        //=============================================================================================================
        public MessageBox()
        {
            // The border pieces are built while m_messageBoxSize is still zero; their offsets and
            // scales are recomputed by UpdateSizeLerp and UpdateSizeInstant once there is text to
            // fit.
            m_pages = new List<string>();
            m_borderTexture = TextureEnum.textBoxSliceSpriteRound;
            m_boxAlignment = MessageAlignment.TopLeft;

            //Build the all the parts of the box
            m_upperLeftImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(0, 0, m_cornerSize, m_cornerSize));
            AddComponent(m_upperLeftImage);

            m_leftImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(0, m_cornerSize, m_cornerSize, 1));
            m_leftImage.Offset = new Vector2(0, m_cornerSize);
            m_leftImage.Scale = new Vector2(1, m_messageBoxSize.Y - m_cornerSize);
            AddComponent(m_leftImage);

            // Source row 3*m_cornerSize - m_cornerSize is the bottom row of the three-by-three
            // grid; with 16 this is y = 32.
            m_lowerLeftImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(0, 3 * m_cornerSize - m_cornerSize, m_cornerSize, m_cornerSize));
            m_lowerLeftImage.Offset = new Vector2(0, m_messageBoxSize.Y);
            AddComponent(m_lowerLeftImage);

            //Middle----------------------
            m_upperMiddleImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(m_cornerSize * 1, 0, 1, m_cornerSize));
            m_upperMiddleImage.Offset = new Vector2(m_cornerSize, 0);
            m_upperMiddleImage.Scale = new Vector2(m_messageBoxSize.X - m_cornerSize, 1);
            AddComponent(m_upperMiddleImage);

            m_lowerMiddleImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(m_cornerSize * 1, 3 * m_cornerSize - m_cornerSize, 1, m_cornerSize));
            m_lowerMiddleImage.Offset = new Vector2(m_cornerSize, m_messageBoxSize.Y);
            m_lowerMiddleImage.Scale = new Vector2(m_messageBoxSize.X - m_cornerSize, 1);
            AddComponent(m_lowerMiddleImage);

            //Right-----------------------
            m_upperRightImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(3 * m_cornerSize - m_cornerSize, 0, m_cornerSize, m_cornerSize));
            m_upperRightImage.Offset = new Vector2(m_messageBoxSize.X, 0);
            AddComponent(m_upperRightImage);

            m_rightImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(3 * m_cornerSize - m_cornerSize, m_cornerSize, m_cornerSize, 1));
            m_rightImage.Offset = new Vector2(m_messageBoxSize.X, m_cornerSize);
            m_rightImage.Scale = new Vector2(1, m_messageBoxSize.Y - m_cornerSize);
            AddComponent(m_rightImage);

            m_lowerRightImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(3 * m_cornerSize - m_cornerSize, 3 * m_cornerSize - m_cornerSize, m_cornerSize, m_cornerSize));
            m_lowerRightImage.Offset = new Vector2(m_messageBoxSize.X, m_messageBoxSize.Y);
            AddComponent(m_lowerRightImage);


            //Center
            m_centerImage = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle(m_cornerSize, m_cornerSize, m_cornerSize, m_cornerSize));
            m_centerImage.Offset = new Vector2(m_cornerSize, m_cornerSize);
            AddComponent(m_centerImage);

            //The Messages
            m_displayBox = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "HOWEVER", Color.Black);
            m_displayBox.Alignment = Alignment.TopLeft;
            AddComponent(m_displayBox);

            // Hidden helper sprite with an empty source rect; closing scales it toward zero.
            m_smallBox = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle());
            m_smallBox.Scale = new Vector2(0.66f, 0.66f);
            m_smallBox.Visible = false;
            AddComponent(m_smallBox);
        } //==============================================================================

        //Init
        public void Init()
        {
            // Resets a pooled box for a new message. It recreates the typing alarm, restores
            // visibility and flags, clears the anchor and tail, then rebuilds pages. It copies the
            // current size into m_defaultMessageSize before BuildMessage, so MessageBoxSize must
            // already hold the largest wanted size.
            AutoAdvance = false;

            //kill the old timer
            if (m_localTimer != null)
            {
                // The pool reuses the object, so the alarm from its last use is destroyed before a
                // new one is made; otherwise each reuse would leave another alarm behind.
                Dad.Time.DestroyAlarm(m_localTimer);
                m_localTimer = null;
            }
            m_localTimer = Dad.Time.CreateAlarm("MessageTimer", m_timePerTypeout);

            MessageRect = new Rectangle((int)Position.X, (int)Position.Y, (int)m_defaultMessageSize.X, (int)m_defaultMessageSize.Y);
            m_smallBox.Visible = false;
            m_smallBox.Scale = new Vector2(0.66f, 0.66f);

            m_isNewMessageBox = true;
            m_close = false;
            m_borderScaleMod = 1f;
            m_displayBox.Visible = true;
            AnchorObject = null;
            // A pooled box starts without the tail of its last use, which pointed at that use's
            // speaker.
            RemoveMessageBoxTail();
            m_page = 0;
            m_buildPos = 0;
            // Wrapping and size clamping in BuildMessage and UpdateSizeLerp read this value, so it
            // has to be set before BuildMessage runs below.
            m_defaultMessageSize = m_messageBoxSize;

            BuildMessage();
        } //==============================================================================

        public void SetMessageType(MessageStyle _type)
        {
            // Picks a border texture for the style, then points every border piece at the matching
            // grid cell of that texture. A style that matches none of the branches keeps the
            // previous texture.
            m_messageStyle = _type;

            if (_type == MessageStyle.Dialogue)
            {
                m_borderTexture = TextureEnum.textBoxSliceSpriteRound;
            }
            else if (_type == default(MessageStyle))
            {
                m_borderTexture = TextureEnum.textBoxSliceSprite;
            }
            else if (_type == MessageStyle.Passive)
            {
                m_borderTexture = TextureEnum.textBoxSliceSpriteRoundestForReal;
            }
            else if (_type == MessageStyle.BottomLeftSpeak)
            {
                m_borderTexture = TextureEnum.textBoxSliceSpritePointyCorner;
            }
            else if (_type == MessageStyle.Invisible)
            {
                m_borderTexture = TextureEnum.InvisibleTextBox;
            }

            //Build the all the parts of the box
            m_upperLeftImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            // Source rects are the same grid cells as in the constructor; only the texture
            // changes.
            m_upperLeftImage.SourceRect =  new Rectangle(0, 0, m_cornerSize, m_cornerSize);

            m_leftImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_leftImage.SourceRect =  new Rectangle(0, m_cornerSize, m_cornerSize, 1);

            m_lowerLeftImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_lowerLeftImage.SourceRect = new Rectangle(0, 3 * m_cornerSize - m_cornerSize, m_cornerSize, m_cornerSize);

            //Middle----------------------
            m_upperMiddleImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_upperMiddleImage.SourceRect = new Rectangle(m_cornerSize * 1, 0, 1, m_cornerSize);

            m_lowerMiddleImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_lowerMiddleImage.SourceRect =  new Rectangle(m_cornerSize * 1, 3 * m_cornerSize - m_cornerSize, 1, m_cornerSize);

            //Right-----------------------
            m_upperRightImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_upperRightImage.SourceRect =  new Rectangle(3 * m_cornerSize - m_cornerSize, 0, m_cornerSize, m_cornerSize);

            m_rightImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_rightImage.SourceRect =  new Rectangle(3 * m_cornerSize - m_cornerSize, m_cornerSize, m_cornerSize, 1);

            m_lowerRightImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_lowerRightImage.SourceRect =  new Rectangle(3 * m_cornerSize - m_cornerSize, 3 * m_cornerSize - m_cornerSize, m_cornerSize, m_cornerSize);


            //Center
            m_centerImage.SourceTexture = Assets.GetTexture2D(m_borderTexture);
            m_centerImage.SourceRect = new Rectangle(m_cornerSize, m_cornerSize, m_cornerSize, m_cornerSize);

            m_smallBox = new Sprite(Assets.GetTexture2D(m_borderTexture), new Rectangle());
        }

        public override void Added()
        {
            // Captures the spawn Position as the center before the first Update starts placing the
            // box from m_centeredPos.
            SetCenter();

            base.Added();
        } //==============================================================================

        public override void Update()
        {
            // Order matters: the size is eased first, Align then derives the offset from that
            // size, Center places the box with it, and typing follows. From here on SetPosition
            // moves the center instead of Position.
            m_recivedFrame = true;
            UpdateSizeLerp();
            Align();
            Center();
            for (int i = 0; i < m_lettersPerFrame; i++)
            {
                TypeOut();
            }


            //When coes
            if (m_close)
            {
                // Closing: the minimum size is dropped and the text size lerps to zero at 20 per
                // second, so UpdateSizeLerp shrinks the box over the next frames while the text is
                // hidden.
                m_minSize = new Vector2(0, 0);

                //when all messages are cate away, remove the tiny box and finalize the close
                float lerpX = m_savedTextSize.X;
                float lerpY = m_savedTextSize.Y;
                lerpX = MathHelper.Lerp(lerpX, 0f, 20f * Dad.Time.DeltaTime);
                lerpY = MathHelper.Lerp(lerpY, 0f, 20f * Dad.Time.DeltaTime);
                m_savedTextSize = new Vector2(lerpX, lerpY);

                m_displayBox.Visible = false;
                // Once the text size is below one pixel, flags are reset for reuse and the box
                // goes back to the pool.
                if (m_savedTextSize.X < 1f)
                {
                    float lerpsX = m_smallBox.Scale.X;
                    float lerpsY = m_smallBox.Scale.Y;
                    lerpsX = MathHelper.Lerp(lerpsX, 0f, 20f * Dad.Time.DeltaTime);
                    lerpsY = MathHelper.Lerp(lerpsY, 0f, 20f * Dad.Time.DeltaTime);
                    m_smallBox.Scale = new Vector2(lerpsX, lerpsY);

                    m_localTimer.Duration = 0;
                    m_isNewMessageBox = true;
                    m_close = false;
                    m_recivedFrame = false;

                    Dad.PoolManager.Destroy(this);
                }
            }

            base.Update();
        } //------------------------------------------------------------------------
        /// <summary>
        /// Sets the offset from the center to the top-left so the chosen point of the box sits on
        /// the center. The drawn box is MessageBoxSize + m_cornerSize, so the corner is subtracted
        /// too. For BottomRight with size (100, 40) and corner 16, the offset is (-116, -56).
        /// Alignments not listed keep the last offset.
        /// </summary>
        private void Align()
        {
            //make sure the offsets are correct
            if (m_boxAlignment == MessageAlignment.TopLeft)
            {
                LocalAnchorOffset = new Vector2(0, 0);
            }
            else if (m_boxAlignment == MessageAlignment.BottomLeft)
            {
                LocalAnchorOffset = new Vector2(0, 0 - MessageBoxSize.Y - m_cornerSize);
            }
            else if (m_boxAlignment == MessageAlignment.TopRight)
            {
                LocalAnchorOffset = new Vector2(0 - MessageBoxSize.X - m_cornerSize, 0);
            }
            else if (m_boxAlignment == MessageAlignment.BottomRight)
            {
                LocalAnchorOffset = new Vector2(0 - MessageBoxSize.X - m_cornerSize, 0 - MessageBoxSize.Y - m_cornerSize);
            }
            else if (m_boxAlignment == MessageAlignment.Center)
            {
                LocalAnchorOffset = new Vector2((0 - MessageBoxSize.X - m_cornerSize) / 2, (0 - MessageBoxSize.Y - m_cornerSize) / 2);
            }
            else if (m_boxAlignment == MessageAlignment.TopCenter)
            {
                LocalAnchorOffset = new Vector2((0 - MessageBoxSize.X - m_cornerSize) / 2, 0);
            }
            else if (m_boxAlignment == MessageAlignment.BottomCenter)
            {
                LocalAnchorOffset = new Vector2((0 - MessageBoxSize.X - m_cornerSize) / 2, 0 - MessageBoxSize.Y - m_cornerSize);
            }
            else if (m_boxAlignment == MessageAlignment.CenterLeft)
            {
                LocalAnchorOffset = new Vector2(0, (0 - MessageBoxSize.Y - m_cornerSize) / 2);
            }
        }
        /// <summary>
        /// Works out where the box's top-left will be once it reaches the size in
        /// TargetMessageRect, using the same alignment rules as Align. TopLeft and TopCenter take
        /// their Y from the current Position; the rest work from m_centeredPos. Alignments not
        /// listed return (0, 0).
        /// </summary>
        private Vector2 TargetAlign()
        {
            Vector2 pos = new Vector2(0, 0);
            //make sure the offsets are correct
            if (m_boxAlignment == MessageAlignment.TopLeft)
            {
                pos = new Vector2((int)Position.X, (int)Position.Y);
            }
            else if (m_boxAlignment == MessageAlignment.BottomLeft)
            {
                pos = new Vector2(m_centeredPos.X, m_centeredPos.Y - TargetMessageRect.Height);
            }
            else if (m_boxAlignment == MessageAlignment.TopRight)
            {
                pos = new Vector2(m_centeredPos.X - TargetMessageRect.Width, m_centeredPos.Y);
            }
            else if (m_boxAlignment == MessageAlignment.BottomRight)
            {
                pos = new Vector2(m_centeredPos.X - TargetMessageRect.Width, m_centeredPos.Y - TargetMessageRect.Height);
            }
            else if (m_boxAlignment == MessageAlignment.Center)//getting close
            {
                pos = new Vector2(m_centeredPos.X - TargetMessageRect.Width/2, m_centeredPos.Y - TargetMessageRect.Height/2);
            }
            else if (m_boxAlignment == MessageAlignment.TopCenter)
            {
                pos = new Vector2(m_centeredPos.X - TargetMessageRect.Width / 2, (int)Position.Y);
            }
            else if (m_boxAlignment == MessageAlignment.BottomCenter)
            {
                pos = new Vector2(m_centeredPos.X - TargetMessageRect.Width / 2, m_centeredPos.Y - TargetMessageRect.Height);
            }
            else if (m_boxAlignment == MessageAlignment.CenterLeft)
            {
                pos = new Vector2(m_centeredPos.X, m_centeredPos.Y - TargetMessageRect.Height / 2);
            }

            return pos;
        }

        public string PrepareForCommands(string _input)
        {
            // Adds a space before "<<" and after ">>" when one is missing, so the following split
            // on spaces keeps these markers as words of their own. Example: "hi<<x>>yo" becomes
            // "hi <<x>> yo". Positions 0 and the last index are skipped because each check looks
            // at both neighbours.
            List<char> input = _input.ToList();

            //split commands apart for easier handling
            for (int i = 0; i < input.Count; i++)
            {
                if (i > 0 && i < input.Count - 1)
                {
                    if ((input[i - 1] != ' ') && (input[i] == '<') && (input[i + 1] == '<'))
                    {
                        // After an insert, index i holds the new space, and the loop moves on to
                        // the '<' it pushed right, whose left neighbour is now a space.
                        input.Insert(i, ' ');
                    }
                    if ((input[i + 1] != ' ') && (input[i] == '>') && (input[i - 1] == '>'))
                    {
                        input.Insert(i + 1, ' ');
                    }
                }
            }
            string returnVal = "";

            for(int i =0; i < input.Count; i ++)
            {
                returnVal += input[i];
            }

            return returnVal;
        }
        public void BuildMessage()
        {
            m_page = 0;
            m_pages.Clear();
            int lineheight = (int)m_displayBox.SpriteFont.MeasureString("|").Y;
            // The division is in floating point before flooring. Example: a max height of 100,
            // bottom padding 10 and a line height of 20 give floor(4.5) = 4 lines per page.
            int linePerPage = (int)Math.Floor((double)((m_defaultMessageSize.Y - m_bottomPadding) / lineheight));

            string[] words = PrepareForCommands(m_fullMessage).Split(' ');

            List<string> _words = PrepareForParsing(words);

            string cPage = "";
            string line = "";
            bool gotoNextPage = false;
            List<string> lines = new List<string>();

            int wordCount = _words.Count;
            for (int i = 0; i < wordCount; i++)
            {
                string theWord = _words[i];

                //try to edit with commands
                theWord = EditStringWithCommands(theWord, out gotoNextPage);

                bool newLine = (theWord == System.Environment.NewLine) ? true : false;

                int newLineAdd = (newLine) ? 1 : 0;

                //if its the end, add current line then add everything
                if (m_displayBox.SpriteFont.MeasureString(line + theWord).X > (m_defaultMessageSize.X - m_rightPadding) || newLine || gotoNextPage)
                {
                    // addLine counts the line being closed only when it overflowed and was not
                    // ended by a newline; a newline instead counts through newLineAdd.
                    int addLine = (m_displayBox.SpriteFont.MeasureString(line + theWord).X > (m_defaultMessageSize.X - m_rightPadding) && !newLine) ? 1 : 0;

                    // If the line would not fit on this page, the lines collected so far become a
                    // page before the closed line starts the next one.
                    if (lines.Count + newLineAdd + addLine > linePerPage || gotoNextPage)
                    {
                        cPage = string.Join(System.Environment.NewLine, lines.ToArray());
                        m_pages.Add(cPage);

                        lines.Clear();
                    }
                    lines.Add(line);
                    line = "";
                }

                //only append what you have
                if (!newLine)
                {
                    // Newline tokens only end a line and are never added to the text; every other
                    // word already carries its trailing space from PrepareForParsing.
                    line += (theWord);
                }

                // On the last word the open line is flushed too, moving to a new page first if the
                // current one is full.
                if (i == wordCount - 1)
                {

                    if (lines.Count + 1 > linePerPage)
                    {
                        cPage = string.Join(System.Environment.NewLine, lines.ToArray());
                        m_pages.Add(cPage);

                        lines.Clear();
                    }

                    lines.Add(line);
                }
            }

            m_displayBox.Text = "";
            // The remaining lines always form a final page, so m_pages is never empty and
            // m_pages[0] below is valid.
            m_pages.Add(string.Join(System.Environment.NewLine, lines.ToArray()));

            // The box is sized to the first page; NextPage measures each later page when it is
            // reached.
            m_savedTextSize = m_displayBox.SpriteFont.MeasureString(m_pages[0]);

            m_displayText = m_pages[m_page];
            // The display text was cleared above, so typing of page 0 starts from its first
            // character.
            m_buildPos = 0;

            if (m_isNewMessageBox)
            {
                SetCenter();

                // UpdateSizeInstant either types out the page and snaps the size, or starts from
                // zero size when StartReady is false.
                UpdateSizeInstant();
                m_isNewMessageBox = false;
            }

            words = null;
            _words.Clear();
            _words = null;
        }
        private List<string> PrepareForParsing(string[] _wordsArray)
        {
            //Get the combos to try and do them first
            int wordCount = _wordsArray.Length;
            List<string> _words = new List<string>(wordCount);

            for (int i = 0; i < wordCount; i++)
            {
                //try to catch new lines and such
                string forLists = _wordsArray[i];

                string[] temp = forLists.Split('\n');
                _words.Add(temp[0]);
                for (int j = 1; j < temp.Count(); j++)
                {
                    _words.Add(System.Environment.NewLine);
                    _words.Add(temp[j]);
                }


                _words[_words.Count - 1] += " ";
            }

            string lastWord = _words[_words.Count - 1];
            while (lastWord == System.Environment.NewLine)
            {
                _words.RemoveAt(_words.Count - 1);
            }

            return _words;
        }
        private string EditStringWithCommands(string _word, out bool _gotoNextPage)
        {
            _gotoNextPage = false;

            return _word;
        }

        public override void Render(SpriteBatch _spriteBatch)
        {
            base.Render(_spriteBatch);
        }

        //UpdateSize ----------------------------------------
        public void UpdateSizeLerp()
        {
            // Eases the box toward the text size plus padding, minus one corner (the right and
            // bottom corners add it back when drawn). Example: text (120, 40), corner 16, left and
            // right padding 8, trim 4 give a target of (120, 36). The result is clamped between
            // m_minSize and m_defaultMessageSize and then raised to at least m_cornerSize. Then
            // the rectangles and every border piece are laid out from it.
            float _sizeX = m_messageBoxSize.X;
            float _sizeY = m_messageBoxSize.Y;
            // The _textSize pair is the clamped target, used only for TargetMessageRect; the lerp
            // below uses the raw target and clamps afterwards.
            float _textSizeX = m_savedTextSize.X - m_cornerSize + m_rightPadding + m_leftPadding;
            float _textSizeY = m_savedTextSize.Y - m_cornerSize + m_rightPadding + m_leftPadding - m_bottomTrim;

            if (_textSizeX < m_minSize.X)
            {
                _textSizeX = m_minSize.X;
            }
            if (_textSizeY < m_minSize.Y)
            {
                _textSizeY = m_minSize.Y;
            }
            if (_textSizeX < m_cornerSize)
            {
                _textSizeX = m_cornerSize;
            }
            if (_textSizeY < m_cornerSize)
            {
                _textSizeY = m_cornerSize;
            }

            _sizeX = MathHelper.Lerp(_sizeX, m_savedTextSize.X - m_cornerSize + m_rightPadding + m_leftPadding, m_sizeSpeed * Dad.Time.DeltaTime);
            _sizeY = MathHelper.Lerp(_sizeY, m_savedTextSize.Y - m_cornerSize + m_rightPadding + m_leftPadding - m_bottomTrim, m_sizeSpeed * Dad.Time.DeltaTime);

            if (_sizeX < m_minSize.X)
            {
                _sizeX = m_minSize.X;
            }
            if (_sizeX > m_defaultMessageSize.X)
            {
                _sizeX = m_defaultMessageSize.X;
            }
            if (_sizeY < m_minSize.Y)
            {
                _sizeY = m_minSize.Y;
            }
            if (_sizeY > m_defaultMessageSize.Y)
            {
                _sizeY = m_defaultMessageSize.Y;
            }
            // The corner-size floor is checked after the maximum, so it wins if the maximum is
            // smaller than one corner.
            if (_sizeX < m_cornerSize)
            {
                _sizeX = m_cornerSize;
            }
            if (_sizeY < m_cornerSize)
            {
                _sizeY = m_cornerSize;
            }

            m_messageBoxSize = new Vector2(_sizeX, _sizeY);
            MessageRect = new Rectangle((int)Position.X, (int)Position.Y, (int)m_messageBoxSize.X, (int)m_messageBoxSize.Y);
            TargetMessageRect = new Rectangle((int)Position.X, (int)Position.Y, (int)_textSizeX + m_cornerSize, (int)_textSizeY + m_cornerSize);
            CurrentMessageRect = new Rectangle((int)Position.X, (int)Position.Y, (int)m_messageBoxSize.X + m_cornerSize, (int)m_messageBoxSize.Y + m_cornerSize);

            // TargetMessageRect gets its position from TargetAlign, which reads
            // TargetMessageRect's new width and height, so the rectangle has to be built first.
            Vector2 offset = TargetAlign();
            TargetMessageRect.X = (int)offset.X;
            TargetMessageRect.Y = (int)offset.Y;

            m_displayBox.Padding.Left = m_leftPadding;
            m_displayBox.Padding.Top = m_topPadding;
            //Left Column-------------------
            m_leftImage.Offset = new Vector2(0, m_cornerSize);
            m_leftImage.Scale = new Vector2(1 * m_borderScaleMod, (m_messageBoxSize.Y - m_cornerSize) * m_borderScaleMod);

            m_lowerLeftImage.Offset = new Vector2(0, m_messageBoxSize.Y);

            //Middle--------------------------
            m_upperMiddleImage.Offset = new Vector2(m_cornerSize, 0);
            m_upperMiddleImage.Scale = new Vector2((m_messageBoxSize.X - m_cornerSize) * m_borderScaleMod, 1 * m_borderScaleMod);

            m_lowerMiddleImage.Offset = new Vector2(m_cornerSize, m_messageBoxSize.Y);
            m_lowerMiddleImage.Scale = new Vector2((m_messageBoxSize.X - m_cornerSize) * m_borderScaleMod, 1 * m_borderScaleMod);

            //Right-----------------------
            m_upperRightImage.Offset = new Vector2(m_messageBoxSize.X, 0);

            m_rightImage.Offset = new Vector2(m_messageBoxSize.X, m_cornerSize);
            m_rightImage.Scale = new Vector2(1 * m_borderScaleMod, (m_messageBoxSize.Y - m_cornerSize) * m_borderScaleMod);

            m_lowerRightImage.Offset = new Vector2(m_messageBoxSize.X, m_messageBoxSize.Y);


            //Center
            m_centerImage.Offset = new Vector2(m_cornerSize, m_cornerSize);

            //The Messages
            float centerScaleX = (m_messageBoxSize.X - m_cornerSize) / m_cornerSize;
            float centerScaleY = (m_messageBoxSize.Y - m_cornerSize) / m_cornerSize;
            m_centerImage.Scale = new Vector2(centerScaleX, centerScaleY);
        } //------------------------------------------------------------------------

        public void UpdateSizeInstant()
        {
            if (!m_startReady)
            {
                m_messageBoxSize = new Vector2(0, 0);
            }
            else
            {
                // Typing out here shows the whole first page at once when the box opens at full
                // size.
                CompleteTypeOut();
            }

            float _sizeX = m_messageBoxSize.X;
            float _sizeY = m_messageBoxSize.Y;
            float _textSizeX = m_savedTextSize.X - m_cornerSize + m_rightPadding + m_leftPadding;
            float _textSizeY = m_savedTextSize.Y - m_cornerSize + m_rightPadding + m_leftPadding - m_bottomTrim;

            if (_textSizeX < m_cornerSize)
            {
                _textSizeX = m_cornerSize;
            }
            if (_textSizeY < m_cornerSize)
            {
                _textSizeY = m_cornerSize;
            }

            _sizeX = m_savedTextSize.X - m_cornerSize + m_rightPadding + m_leftPadding;
            _sizeY = m_savedTextSize.Y - m_cornerSize + m_rightPadding + m_leftPadding - m_bottomTrim;

            if (_sizeX < m_cornerSize)
            {
                _sizeX = m_cornerSize;
            }
            if (_sizeY < m_cornerSize)
            {
                _sizeY = m_cornerSize;
            }

            if (m_startReady)
            {
                m_messageBoxSize = new Vector2(_sizeX, _sizeY);
            }

            MessageRect = new Rectangle((int)Position.X, (int)Position.Y, (int)m_messageBoxSize.X, (int)m_messageBoxSize.Y);
            TargetMessageRect = new Rectangle((int)Position.X, (int)Position.Y, (int)_textSizeX + m_cornerSize, (int)_textSizeY + m_cornerSize);

            Vector2 offset = TargetAlign();
            TargetMessageRect.X = (int)offset.X;
            TargetMessageRect.Y = (int)offset.Y;

            m_displayBox.Padding.Left = m_leftPadding;
            m_displayBox.Padding.Top = m_topPadding;
            //Left Column-------------------
            m_leftImage.Offset = new Vector2(0, m_cornerSize);
            m_leftImage.Scale = new Vector2(1 * m_borderScaleMod, (m_messageBoxSize.Y - m_cornerSize) * m_borderScaleMod);

            m_lowerLeftImage.Offset = new Vector2(0, m_messageBoxSize.Y);

            //Middle--------------------------
            m_upperMiddleImage.Offset = new Vector2(m_cornerSize, 0);
            m_upperMiddleImage.Scale = new Vector2((m_messageBoxSize.X - m_cornerSize) * m_borderScaleMod, 1 * m_borderScaleMod);

            m_lowerMiddleImage.Offset = new Vector2(m_cornerSize, m_messageBoxSize.Y);
            m_lowerMiddleImage.Scale = new Vector2((m_messageBoxSize.X - m_cornerSize) * m_borderScaleMod, 1 * m_borderScaleMod);


            //Right-----------------------
            m_upperRightImage.Offset = new Vector2(m_messageBoxSize.X, 0);

            m_rightImage.Offset = new Vector2(m_messageBoxSize.X, m_cornerSize);
            m_rightImage.Scale = new Vector2(1 * m_borderScaleMod, (m_messageBoxSize.Y - m_cornerSize) * m_borderScaleMod);

            m_lowerRightImage.Offset = new Vector2(m_messageBoxSize.X, m_messageBoxSize.Y);


            //Center
            m_centerImage.Offset = new Vector2(m_cornerSize, m_cornerSize);

            //The Messages
            float centerScaleX = (m_messageBoxSize.X - m_cornerSize) / m_cornerSize;
            float centerScaleY = (m_messageBoxSize.Y - m_cornerSize) / m_cornerSize;
            m_centerImage.Scale = new Vector2(centerScaleX, centerScaleY);
        } //------------------------------------------------------------------------

        //Set Page ------------------------------------------
        public void SetPage(int _page)
        {
            //check the font
            if (m_changeFont)
            {
                // A font queued by SetFont is applied before the page is measured, so the box fits
                // the new font.
                m_displayBox.SetFont(Assets.GetSpriteFont(m_nextFont));
                m_changeFont = false;
            }

            m_page = _page;
            m_displayBox.Text= m_pages[m_page];
            m_savedTextSize = m_displayBox.TextSize;
            m_displayText = m_pages[m_page];
            m_buildPos = m_displayText.Length;
        }

        //Go to next Page ------------------------------------
        public void NextPage()
        {
            //check the font
            if (m_changeFont)
            {
                m_displayBox.SetFont(Assets.GetSpriteFont(m_nextFont));
                m_changeFont = false;
            }

            m_page += 1;
            if (m_page > (TotalPages - 1))
            {
                Page = TotalPages - 1;
            }
            else
            {
                m_displayBox.Text = m_pages[m_page];
                m_savedTextSize = m_displayBox.TextSize;

                m_displayText = m_pages[m_page];
                m_displayBox.Text = "";
                m_buildPos = 0;
            }
        } //======================================================================

        //Go To Next ----------------------------------------
        public void Next()
        {
            // A single advance input first reveals the rest of a page that is still typing; the
            // next one turns the page, or closes the box on the last page.
            if (m_complete)
            {
                if (Page == LastPage)
                {
                    DoneAndComplete = true;
                    Close();
                }
                else
                {
                    DoneAndComplete = false;
                    NextPage();
                }

            }
            else
            {
                DoneAndComplete = false;
                CompleteTypeOut();
            }
        } //======================================================================
        public void CompleteTypeOut()
        {
            // Appends the untyped rest of the page in one go. m_buildPos is reset to 0, but
            // TypeOut first checks whether the display text already equals the page, so it treats
            // the page as complete and does not type it again.
            for (int i = m_buildPos; i < m_displayText.Length; i++)
            {
                m_displayBox.Text += m_displayText[i];
            }

            m_buildPos = 0;
        }
        /// <summary>
        /// Replaces the message and re-wraps it at once, using the current m_defaultMessageSize and
        /// font.
        /// </summary>
        public void SetMessage(string _newMessage)
        {
            m_fullMessage = _newMessage;
            BuildMessage();
        }
        public void SetColor(Color _color)
        {
            m_displayBox.TextColor = _color;
        }

        //Type Out Message -----------------------------------
        private void TypeOut()
        {
            //If there is still stuff to say and we are waiting to build
            if (m_displayBox.Text != m_displayText && m_buildPos < m_displayText.Length)
            {
                // m_complete goes back to false while characters remain, so Next finishes the page
                // instead of turning it.
                m_complete = false;

                //if its time to build
                if (m_localTimer.Complete)
                {
                    //Build the string
                    m_displayBox.Text += m_displayText[m_buildPos];
                    m_buildPos++;

                    if (m_messageStyle == MessageStyle.Dialogue)
                    {
                        if (m_currentSoundSpaceing >= m_typeSoundSpaceing)
                        {
                            m_currentSoundSpaceing = 0;
                            Dad.DadMath.RandomDouble();
                        }
                    }
                    m_currentSoundSpaceing++;
                    //===============
                    m_localTimer.Duration = m_timePerTypeout;
                }

                //wait for the page turn once the page is fully typed
                if (m_displayBox.Text == m_displayText && AutoAdvance)
                {
                    // Setting the longer duration here gives the reader m_pageTurnTime seconds on
                    // a full page before the auto turn.
                    m_localTimer.Duration = m_pageTurnTime;
                }
            }
            else
            {
                //if its done
                m_complete = true;

                //check for auto
                if (m_localTimer.Complete)
                {
                    if (AutoAdvance)
                    {
                        Next();
                    }

                }
            }
        } //======================================================================
        /// <summary>
        /// Only raises the flag; Update shrinks the box over later frames and then returns it to
        /// the pool.
        /// </summary>
        public void Close()
        {
            m_close = true;
        }
        /// <summary>
        /// Returns the box to the pool at once, with no shrink animation.
        /// </summary>
        public void Kill()
        {
            m_recivedFrame = false;
            Dad.PoolManager.Destroy(this);
        }

        //==============================================================
        //Center
        //-------------------------
        void SetCenter()
        {
            m_centeredPos = new Vector2((Position.X), (Position.Y));
        }
        /// <summary>
        /// With an anchor, the center follows it each frame through SetPosition. A MessageBox
        /// anchor is followed by its CenterPosition, not its drawn top-left. Position is then
        /// rebuilt from the center plus the alignment offset, so any Position written directly is
        /// replaced here.
        /// </summary>
        void Center()
        {
            //check if theres an anchor
            if (AnchorObject != null)
            {
                if (AnchorObject is MessageBox)
                {
                    SetPosition(((MessageBox)AnchorObject).CenterPosition + AnchorOffset);
                }
                else
                {
                    SetPosition(AnchorObject.Position + AnchorOffset);
                }

            }
            Position = m_centeredPos + LocalAnchorOffset;
        }

        //==============================================================
        //Set vars to this
        //-------------------------
        public void SetMinimumSize(Vector2 _newMin)
        {
            m_minSize = _newMin;
        }
        public void SetMinimumSize(int _newMinX, int _newMinY)
        {
            m_minSize = new Vector2(_newMinX, _newMinY);
        }
        public void SetAlignment(MessageAlignment _newAlign)
        {
            m_boxAlignment = _newAlign;
        }
        /// <summary>
        /// Components map as X left, Y right, Z top, W bottom. The values take effect at the next
        /// BuildMessage for wrapping and paging, and at the next size update for layout.
        /// </summary>
        public void SetPadding(Vector4 _Padding)
        {
            m_leftPadding = (int)_Padding.X;
            m_rightPadding = (int)_Padding.Y;
            m_topPadding = (int)_Padding.Z;
            m_bottomPadding = (int)_Padding.W;
        }
        public void SetPadding(int _Padding)
        {
            m_leftPadding = _Padding;
            m_rightPadding = _Padding;
            m_topPadding = _Padding;
            m_bottomPadding = _Padding;
        }
        /// <summary>Sets the typing speed to one of the named speeds.</summary>
        public void SetTypeSpeed(MessageSpeed _speed)
        {
            // Fast types one letter every 0.02 s; every other speed uses one letter every 0.05 s.
            switch (_speed)
            {
                case MessageSpeed.Fast:
                    SetTypeSpeed(1, 0.02f);
                    break;
                default:
                    SetTypeSpeed(1, 0.05f);
                    break;
            }
        }

        /// <summary>
        /// The interval is read when Init creates the alarm and again after each typed letter, so a
        /// change on a live box takes effect from the next letter.
        /// </summary>
        public void SetTypeSpeed(int _lettersPerFrame, float _timePerTypeout)
        {
            m_lettersPerFrame = _lettersPerFrame;
            m_timePerTypeout = _timePerTypeout;
        }
        public void SetPageTurnTime(float _time)
        {
            m_pageTurnTime = _time;
        }

        /// <summary>
        /// Before the first Update, Position is set directly, and Added or BuildMessage copy it
        /// into the center. After that, Center rebuilds Position every frame, so the center is
        /// moved instead.
        /// </summary>
        public void SetPosition(Vector2 _pos)
        {
            if (!m_recivedFrame)
            {
                Position = _pos;
            }
            else
            {
                CenterPosition = _pos;
            }
        }
        /// <summary>
        /// Deferred: the font is applied at the next SetPage or NextPage, so the page being typed
        /// keeps the font its size was measured with.
        /// </summary>
        public void SetFont(FontEnum _font)
        {
            m_nextFont = _font;
            m_changeFont = true;
            Console.WriteLine(m_nextFont.ToString());
        }
        /// <summary>
        /// Applies the font at once; pages already built keep the line breaks measured with the
        /// previous font until BuildMessage runs again.
        /// </summary>
        public void SetFontInstant(FontEnum _font)
        {
            m_displayBox.SetFont(Assets.GetSpriteFont(_font));
        }
        /// <summary>
        /// The anchor is followed from the next Update on, through Center, as the anchor's position
        /// plus _anchorOffset.
        /// </summary>
        public void SetAnchorObject(Dad.GameObject _anchorObject, Vector2 _anchorOffset)
        {
            AnchorObject = _anchorObject;
            AnchorOffset = _anchorOffset;
        }

        /// <summary>
        /// Any existing tail is removed first, so the null check always passes and each call makes
        /// a new tail owned by this box, pointing at _messageBoxTarget.
        /// </summary>
        public void AddMessageBoxTail(Dad.GameObject _messageBoxTarget, float _scale)
        {
            RemoveMessageBoxTail();
            //add it if it doesnt exist
            if (m_messageBoxTail == null)
            {
                m_messageBoxTail = new MessageBoxTail(this, _messageBoxTarget, _scale, 8f);
                AddComponent(m_messageBoxTail);
            }
        }
        /// <summary>
        /// Removes the tail component and clears the reference, so a later AddMessageBoxTail or
        /// Init starts without it.
        /// </summary>
        public void RemoveMessageBoxTail()
        {
            //remove it if we already made one
            if (m_messageBoxTail != null)
            {
                RemoveComponent(m_messageBoxTail);
            }
            m_messageBoxTail = null;
        }
    }
}
