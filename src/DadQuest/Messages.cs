/*
 * Builds ready-to-use message boxes and choice boxes for on-screen text. Init registers a
 * permanent pool named "MessageBoxes" for MessageBox objects. Every Create overload then takes an
 * instance from PoolManager.Create and configures it in one fixed order: position, size, text,
 * padding, a zeroed minimum size, alignment, style, final minimum size, start-ready flag and font.
 * Each overload ends with the box's own Init. The overloads differ only in which settings the
 * caller supplies and which are filled with defaults.
 */
using Dad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest {
    public static class Messages {
        #region Members
        /// <summary>
        /// Permanent pool set up by Init; the Create methods fetch their boxes through PoolManager
        /// rather than through this field.
        /// </summary>
        private static Pool m_pool;
        #endregion
        #region Methods

        /// <summary>
        /// Sets up the "MessageBoxes" pool and registers a MessageBox object pool inside it with a
        /// count of 10.
        /// </summary>
        public static void Init() {
            m_pool = PoolManager.CreatePermanentPool("MessageBoxes");
            m_pool.CreateObjectPool<MessageBox>(10);
        }

        /// <summary>
        /// Fullest form: the caller gives the style, a Vector4 padding and an explicit minimum
        /// size.
        /// </summary>
        public static MessageBox Create(MessageStyle _newType, string _text,
              Microsoft.Xna.Framework.Vector2 _position, Microsoft.Xna.Framework.Vector2 _Size,
              Microsoft.Xna.Framework.Vector4 _Padding, Microsoft.Xna.Framework.Vector2 _minSize,
            MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            // Position is set on the returned box even though it was already passed to
            // PoolManager.Create, so in every overload this method assigns the final position
            // itself.
            messageBox.Position = _position;
            messageBox.MessageBoxSize = _Size;
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            // The minimum size is set to zero first and only gets its final value after alignment
            // and style are applied; every overload keeps this step order.
            messageBox.SetMinimumSize(0,0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(_newType);
            // Only overloads that take _minSize apply it here; the rest leave the minimum at 0 by
            // 0.
            messageBox.SetMinimumSize(_minSize);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            // Init runs last in every overload, after every setting above is assigned, so it works
            // from the final configuration.
            messageBox.Init();
            return messageBox;
        }

        /// <summary>
        /// Same as the form above but without a minimum size, which stays at 0 by 0.
        /// </summary>
        public static MessageBox Create(MessageStyle _newType, string _text,
             Microsoft.Xna.Framework.Vector2 _position, Microsoft.Xna.Framework.Vector2 _Size,
             Microsoft.Xna.Framework.Vector4 _Padding, MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            messageBox.Position = _position;
            messageBox.MessageBoxSize = _Size;
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(_newType);
            messageBox.SetMinimumSize(0, 0);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }

        /// <summary>
        /// Integer padding variant: a call with only style, text, position and size gets a padding
        /// of 10, TopLeft alignment and the default font.
        /// </summary>
        public static MessageBox Create(MessageStyle _newType, string _text,
             Microsoft.Xna.Framework.Vector2 _position, Microsoft.Xna.Framework.Vector2 _Size,
             int _Padding = 10, MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            messageBox.Position = _position;
            messageBox.MessageBoxSize = _Size;
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(_newType);
            messageBox.SetMinimumSize(0, 0);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }

        /// <summary>
        /// Integer padding with a minimum size. _Padding has no default here, so a call passing an
        /// int after the size resolves to this overload only when a Vector2 minimum size follows
        /// it.
        /// </summary>
        public static MessageBox Create(MessageStyle _newType, string _text,
             Microsoft.Xna.Framework.Vector2 _position, Microsoft.Xna.Framework.Vector2 _Size, int _Padding,
             Microsoft.Xna.Framework.Vector2 _minSize, MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            messageBox.Position = _position;
            messageBox.MessageBoxSize = _Size;
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(_newType);
            messageBox.SetMinimumSize(_minSize);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }

        /// <summary>
        /// Sizeless form that gives the box a fixed 200 by 100 size; a call such as Create(style,
        /// text, position) resolves here with padding 10 and TopLeft alignment.
        /// </summary>
        public static MessageBox Create(MessageStyle _newType, string _text,
             Microsoft.Xna.Framework.Vector2 _position, int _Padding = 10,
            MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            messageBox.Position = _position;
            messageBox.MessageBoxSize = new Microsoft.Xna.Framework.Vector2(200, 100);
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(_newType);
            messageBox.SetMinimumSize(0, 0);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }

        /// <summary>
        /// Style-less form: the style is always MessageStyle.Info and the size is fixed at 200 by
        /// 100.
        /// </summary>
        public static MessageBox Create(string _text, Microsoft.Xna.Framework.Vector2 _position,
            int _Padding = 10,
            MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            messageBox.Position = _position;
            messageBox.MessageBoxSize = new Microsoft.Xna.Framework.Vector2(200, 100);
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(MessageStyle.Info);
            messageBox.SetMinimumSize(0, 0);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }

        /// <summary>
        /// Like the form above, but the caller supplies the size; the style is still Info.
        /// </summary>
        public static MessageBox Create(string _text, Microsoft.Xna.Framework.Vector2 _position,
            Microsoft.Xna.Framework.Vector2 _Size,
            int _Padding = 10,
            MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            MessageBox messageBox = PoolManager.Create<MessageBox>(_position);
            messageBox.Position = _position;
            messageBox.MessageBoxSize = _Size;
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(MessageStyle.Info);
            messageBox.SetMinimumSize(0, 0);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }


        /// <summary>
        /// Builds a ChoiceBox instead, storing the choice and the dialogue sequence before running
        /// the same configuration steps, with the style fixed at Info.
        /// </summary>
        public static ChoiceBox CreateChoice(string _text, Choice _choice, TextSequence _dialogueSequence,
             Microsoft.Xna.Framework.Vector2 _position, Microsoft.Xna.Framework.Vector2 _Size,
            int _Padding = 10,
            MessageAlignment _newAlign = MessageAlignment.TopLeft,
            FontEnum _font = FontEnum.Default, bool _startReady = false) {
            ChoiceBox messageBox = PoolManager.Create<ChoiceBox>(_position);
            // Choice and Sequence are assigned before Init further down, so the box holds both
            // when it initialises.
            messageBox.Choice = _choice;
            messageBox.Sequence = _dialogueSequence;
            messageBox.Position = _position;
            messageBox.MessageBoxSize = _Size;
            messageBox.Text = _text;
            messageBox.SetPadding(_Padding);
            messageBox.SetMinimumSize(0, 0);
            messageBox.SetAlignment(_newAlign);
            messageBox.SetMessageType(MessageStyle.Info);
            messageBox.SetMinimumSize(0, 0);
            messageBox.StartReady = _startReady;
            messageBox.SetFontInstant(_font);
            messageBox.Init();
            return messageBox;
        }

        #endregion
    }
}
