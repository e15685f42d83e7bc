using System.Collections.Generic;
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.events;
using DadQuest.src.leveleditor.objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.leveleditor.windows
{
    /// <summary>
    /// Window that contains information about an object instance.
    /// </summary>
    public class LEObjectInstanceWindow : ScrollWindow
    {
        /// <summary>
        /// Each property row and the add connection button use this height, and rows are stacked at
        /// this height plus the spacing below.
        /// </summary>
        private readonly int m_buttonHeight = 28;
        private readonly int m_buttonSpacing = 2;
        private LEObjectToken m_object;

        private TextBox m_prefabNameLabel;
        private TextField m_idField;
        private TextField m_xPosField;
        private TextField m_yPosField;
        private TextField m_stateField;
        private TextField m_tagField;
        private UIButton m_addConnectionButton;
        /// <summary>
        /// Only the editable boxes to the right of each label are kept here; Update resizes them
        /// every frame to follow the window width.
        /// </summary>
        private List<TextBox> m_buttons;

        /// <summary>
        /// Kept in the same order as the object's connection list, so entry i always writes to
        /// Connections[i].
        /// </summary>
        private List<LEConnectionEntry> m_connectionLabels;
        
        private LEStateListWindow m_stateListWindow;

        /// <summary>
        /// Constructor for an LEObjectInstanceWindow.
        /// </summary>
        /// <param name="_width">The width of the window.</param>
        /// <param name="_height">The height of the window.</param>
        public LEObjectInstanceWindow(int _width, int _height)
            : base(_width, _height)
        {
            m_buttons = new List<TextBox>();
            m_connectionLabels = new List<LEConnectionEntry>();

            SpriteFont font = Assets.GetSpriteFont(FontEnum.Default);
            
            // make mods to fields
            m_idField = new TextField(font, "", Color.Black);
            // These callbacks fire when the text is set in code too, so filling the fields in
            // SetObjectInstance writes the same values back to the object.
            m_idField.TextChanged = IDChanged;

            // make not editable
            m_prefabNameLabel = new TextBox(font, "ClassName", Color.Black);

            m_xPosField = new TextField(font, "XPOS", Color.Black);
            m_xPosField.TextChanged = PosXChanged;

            m_yPosField = new TextField(font, "YPOS", Color.Black);
            m_yPosField.TextChanged = PosYChanged;

            m_stateField = new TextField(font, "STATE", Color.Black);
            // Typing in the state field both filters the state list and writes the typed text as
            // the object's state.
            m_stateField.TextChanged = SearchStates;

            m_tagField = new TextField(font, "TAG", Color.Black);
            m_tagField.TextChanged = TagChanged;

            // Row order here is display order, since each row's vertical offset comes from how
            // many rows were already added.
            AddButton("Prefab", m_prefabNameLabel);
            AddButton("ID", m_idField);
            AddButton("X", m_xPosField);
            AddButton("Y", m_yPosField);
            AddButton("State", m_stateField);
            AddButton("Tag", m_tagField);

            m_addConnectionButton = new UIButton(
                font,
                "Add Connection",
                new Vector2(m_window.BorderThickness + 2, m_window.Viewport.Bounds.Bottom + 2),
                m_window.Width - m_window.BorderThickness * 2 - 4,
                m_buttonHeight);
            m_addConnectionButton.Pressed = AddConnectionButtonPressed;
            AddComponent(m_addConnectionButton);

            // Lets the X and Y fields follow the object when it is dragged in the scene.
            SubscribeToEvent(EventType.GameObjectMoved);

            m_window.BottomEdgeHeight = 32;
            m_window.Title = "Object Instance";

            // Connection entries are spawned from and despawned back into this pool instead of
            // being created for each connection.
            PoolManager.CreatePool("ConnectionEntry");
        }

        /// <summary>
        /// Adds a new button/textbox combination to be displayed by this window.
        /// </summary>
        /// <param name="_label">The text to display on the label.</param>
        /// <param name="_button">The button to show. This button must already
        /// be initialized and changed to whichever config is wanted, as this
        /// method will not touch it. </param>
        private void AddButton(string _label, TextBox _button)
        {
            // first thing to add is the property name (X, Y, Tag, etc)

            TextBox name = new TextBox(Assets.GetSpriteFont(FontEnum.Default), _label, Color.Gray);
            name.BackColor = Color.White;
            // The label keeps its text width plus 4 pixels and takes the fixed row height; the
            // button beside it fills the remaining width.
            name.Size = new Vector2(name.Size.X + 4, m_buttonHeight);
            name.Padding = new Padding(2, 0, 0, 0);
            name.Alignment = Alignment.Left;

            // With six rows of 28 + 2 pixels, the last row sits 5 * 30 = 150 pixels below the
            // first.
            name.Offset = new Vector2(
                m_window.BorderThickness + 2,
                m_window.BorderThickness * 2 // borders on each side are border thickness in size
                + m_window.TopBarHeight // plus top bar height
                + 2 // plus an extra pixel for each border thickness
                + m_buttons.Count * (m_buttonHeight + m_buttonSpacing)); // the amount of added textboxes

            AddComponent(name);

            // now add the button after it
            _button.Alignment = Alignment.Left;
            _button.Padding = new Padding(3, 0, 0, 0);
            _button.Size = new Vector2(
                m_window.Width - m_window.BorderThickness * 2 - 4 - name.Size.X,
                m_buttonHeight);

            _button.BackColor = Color.White;

            _button.Offset = name.Offset + new Vector2(name.Size.X + 2, 0);

            m_buttons.Add(_button);
            AddComponent(_button);

            // Reserves room above the scrolling content for every row added so far; with six rows
            // this is 4 + 6 * 30 = 184.
            m_window.TopEdgeHeight = 4 + m_buttons.Count * (m_buttonHeight + m_buttonSpacing);
        }

        /// <summary>
        /// Event for when the add connection button is pressed.
        /// </summary>
        /// <param name="_sender">The button sender.</param>
        private void AddConnectionButtonPressed(UIButton _sender)
        {
            AddConnection("");
        }

        /// <summary>
        /// Adds a new connection to this object.
        /// </summary>
        private void AddConnection(string _id)
        {
            // The spawn position is overwritten in ContentAdded, which places the entry below the
            // current content.
            LEConnectionEntry entry = PoolManager.Spawn<LEConnectionEntry>(
                                        "ConnectionEntry",
                                        new Vector2(2, m_contentHeight + 2));
            entry.Init(_id);
            entry.TextField.TextChanged = ConnectionIdChanged;
            m_connectionLabels.Add(entry); // used for changing delete button and field events

            AddContent(entry);

            // add new connection space in object data if needed
            if (m_object.Connections == null)
            {
                m_object.Connections = new List<string>();
            }

            // When the object already holds more connections than there are entries, as while
            // SetObjectInstance rebuilds them, the existing slot is overwritten instead of
            // appended.
            if (m_object.Connections.Count < m_connectionLabels.Count)
            {
                m_object.Connections.Add(
                    m_connectionLabels[m_connectionLabels.Count - 1].TextField.Text);
            }
            else
            {
                m_object.Connections[m_connectionLabels.Count - 1] =
                    m_connectionLabels[m_connectionLabels.Count - 1].TextField.Text;
            }
        }

        /// <summary>
        /// Callback that is fired whenever a connection entry textfield
        /// is changed. The text changed will be discarded and instead search
        /// through the connection entries for the entry that wants to save
        /// its content and apply it to the current object.
        /// </summary>
        /// <param name="_newText">Discarded.</param>
        private void ConnectionIdChanged(string _newText)
        {
            // Every entry is copied back because the callback does not say which entry changed;
            // this relies on Connections holding at least as many items as there are entries.
            for (int i = 0; i < m_connectionLabels.Count; i++)
            {
                m_object.Connections[i] = m_connectionLabels[i].TextField.Text;
            }
        }

        /// <summary>
        /// Removes a connection from this window.
        /// </summary>
        /// <param name="_entry">The connection entry.</param>
        private void RemoveConnection(LEConnectionEntry _entry)
        {
            PoolManager.Despawn("ConnectionEntry", _entry);
            RemoveContent(_entry);
            // This removes only the entry; the object's connection list is rebuilt separately in
            // UpdateObjectConnections.
            m_connectionLabels.Remove(_entry);
        }

        /// <summary>
        /// Rebuilds the object's connections from the current
        /// connection entries.
        /// </summary>
        private void UpdateObjectConnections()
        {
            // An object with no connection entries stores null, not an empty list.
            if (m_connectionLabels.Count == 0)
            {
                m_object.Connections = null;
                return;
            }

            // update objects connections with current count
            m_object.Connections = new List<string>();
            for (int i = 0; i < m_connectionLabels.Count; i++)
            {
                m_object.Connections.Add(m_connectionLabels[i].TextField.Text);
            }
        }

        /// <summary>
        /// Clears all the connection entries.
        /// </summary>
        private void ClearConnections()
        {
            while (m_connectionLabels.Count > 0)
            {
                RemoveConnection(m_connectionLabels[m_connectionLabels.Count - 1]);
            }

            // Clears any content left after the pooled entries have been removed.
            ClearContent();
        }

        /// <summary>
        /// Callback that will run whenever content is added to the window.
        /// </summary>
        /// <param name="_gameObject">The content added.</param>
        public override void ContentAdded(GameObject _gameObject)
        {
            base.ContentAdded(_gameObject);
            _gameObject.Position = new Vector2(2, m_contentHeight + 2);
            // Each added content item needs a TextField component, because its height sets where
            // the next item goes.
            m_contentHeight += _gameObject.GetComponent<TextField>().Size.Y + 2;
        }

        /// <summary>
        /// Given the start characters of a state, search the attached state
        /// list window for the first state that matches. Also sets the object
        /// state to this.
        /// </summary>
        /// <param name="_stateName">The state to try to search.</param>
        public void SearchStates(string _stateName)
        {
            // if there is no state list window, the states won't be searched
            if (m_stateListWindow != null)
            {
                m_stateListWindow.SearchEntries(_stateName);
            }

            SetObjectState(_stateName);
        }

        /// <summary>
        /// Open/close the state list window along with this window.
        /// </summary>
        /// <param name="_open">Whether to open or close this window.</param>
        public override void OpenSet(bool _open)
        {
            base.OpenSet(_open);
            // Needs the state list window to be set first, or opening or closing this window
            // throws.
            m_stateListWindow.SetOpen(_open);
        }

        /// <summary>
        /// Set the instance of the state list window.
        /// </summary>
        /// <param name="_stateListWindow">The state list window.</param>
        public void SetStateListWindow(LEStateListWindow _stateListWindow)
        {
            m_stateListWindow = _stateListWindow;
        }

        /// <summary>
        /// Override of the handle event protected method.
        /// </summary>
        /// <param name="_gameEvent">The current event being handled.</param>
        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            if (_gameEvent is GameObjectMovedEvent)
            {
                GameObjectMovedEvent me = (GameObjectMovedEvent)_gameEvent;
                // Only moves of the object being shown refresh the position fields.
                if (m_object != null && me.GameObject == m_object)
                {
                    m_xPosField.Text = m_object.Position.X.ToString();
                    m_yPosField.Text = m_object.Position.Y.ToString();
                }
            }
        }

        /// <summary>
        /// Converts a string to a position value.
        /// </summary>
        /// <param name="_str">The string to convert.</param>
        /// <returns>The value converted, or 0 if it couldn't be converted.</returns>
        private int StringToPosition(string _str)
        {
            int retVal;
            if (int.TryParse(_str, out retVal))
            {
                return retVal;
            }
            float floatVal;
            if (float.TryParse(_str, out floatVal))
            {
                return (int)System.Math.Round(floatVal);
            }
            // Empty or non-numeric text, such as a half-typed "-", moves the object to 0 on that
            // axis.
            return 0;
        }

        /// <summary>
        /// Changes the current object's y position.
        /// </summary>
        /// <param name="_yPos">The new y position.</param>
        private void PosYChanged(string _yPos)
        {
            if (m_object == null)
            {
                return;
            }

            m_object.Position = new Vector2(
                m_object.Position.X,
                StringToPosition(_yPos));
        }

        /// <summary>
        /// Changes the current object's x position.
        /// </summary>
        /// <param name="_xPos">The new x position.</param>
        private void PosXChanged(string _xPos)
        {
            if (m_object == null)
            {
                return;
            }
            m_object.Position = new Vector2(
                StringToPosition(_xPos),
                m_object.Position.Y);
        }

        /// <summary>
        /// Changes the current object's tag.
        /// </summary>
        /// <param name="_tag">The new tag.</param>
        private void TagChanged(string _tag)
        {
            m_object.Tag = _tag;
        }

        /// <summary>
        /// Changes the current object's id.
        /// </summary>
        /// <param name="_newText">The new id.</param>
        private void IDChanged(string _newText)
        {
            m_object.ID = _newText;
        }

        /// <summary>
        /// Sets the object instance.
        /// </summary>
        /// <param name="_object">The new object instance.</param>
        public void SetObjectInstance(LEObjectToken _object)
        {
            if (_object == null)
            {
                // Rejects null, since every field callback writes to the current object.
                throw new System.ArgumentNullException();
            }

            m_object = _object;
            m_prefabNameLabel.Text = _object.PrefabName;
            m_idField.Text = _object.ID != null ? _object.ID.ToString() : "";
            m_xPosField.Text = _object.Position.X.ToString();
            m_yPosField.Text = _object.Position.Y.ToString();
            // A null state or tag leaves the previous object's text in the field.
            if (_object.State != null)
            {
                m_stateField.Text = _object.State;
            }

            if (_object.Tag != null)
            {
                m_tagField.Text = _object.Tag;
            }

            // Needs the state list window to be set before any object is shown.
            m_stateListWindow.SetContents(_object.PrefabStates);

            // Old entries go back to the pool first, then one entry is rebuilt for each of the new
            // object's stored connections.
            ClearConnections();
            if (m_object.Connections != null)
            {
                for (int i = 0; i < m_object.Connections.Count; i++)
                {
                    AddConnection(m_object.Connections[i]);
                }
            }
        }

        /// <summary>
        /// Sets the object's state.
        /// </summary>
        /// <param name="_state">The state.</param>
        public void SetObjectState(string _state)
        {
            m_object.State = _state;
            m_stateField.Text = _state;
        }

        /// <summary>
        /// Overridden update method for sizing link fields and the add link button.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // if connection has a focused text field and delete pressed
            if (Input.Keyboard.Pressed(Microsoft.Xna.Framework.Input.Keys.Delete))
            {
                // The list shrinks while it is walked, so the entry right after a removed one is
                // skipped for this frame.
                for (int j = 0; j < m_connectionLabels.Count; j++)
                {
                    if (m_connectionLabels[j].TextField.InFocus)
                    {
                        RemoveConnection(m_connectionLabels[j]);
                        UpdateObjectConnections();
                    }
                }
            }

            for (int i = 0; i < m_buttons.Count; i++)
            {
                m_buttons[i].Size = new Vector2(
                    m_window.Width - m_buttons[i].Offset.X - 2,
                    m_buttonHeight);
            }

            m_addConnectionButton.Width = m_window.Width - m_window.BorderThickness * 2 - 4;
            m_addConnectionButton.Offset = new Vector2(
                    m_window.BorderThickness + 2,
                    m_window.Height - 31);
            
            if (m_stateListWindow != null)
            {
                // Docks the state list to the left edge of this window and keeps it the same
                // height.
                m_stateListWindow.Position = this.Position - new Vector2(m_stateListWindow.Window.Width, 0);
                m_stateListWindow.Window.Height = m_window.Height;
            }
        }
    }
}
