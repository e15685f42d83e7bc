// LEConnectionEntry: one editable connection ID in the object instance window's list.
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.objects
{
    /// <summary>
    /// List row holding a text field with the ID of one object the selected object connects to.
    /// Rows come from the "ConnectionEntry" pool, so Init resets the text and its handler.
    /// </summary>
    public class LEConnectionEntry : GameObject
    {
        private TextField m_textField;

        public TextField TextField { get { return m_textField; } }

        public LEConnectionEntry()
        {
            m_textField = new TextField(Assets.GetSpriteFont(FontEnum.Default), "", Color.Black);
            m_textField.Alignment = Alignment.Left;
            m_textField.Padding = new Padding(3, 0, 0, 0);
            m_textField.BackColor = Color.White;
            m_textField.Size = new Vector2(256, 24);
            AddComponent(m_textField);
        }

        public void Init(string _id)
        {
            // A reused row still has the last window's handler, which must not see this text.
            m_textField.TextChanged = null;
            m_textField.Text = _id;
        }
    }
}
