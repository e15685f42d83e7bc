/*
 * Lets the player pick and name one of two randomly drawn child classes, then starts play with
 * that child. A MenuStateMachine slides the cards, name field and keyboard between their Selecting
 * and naming positions. Update moves the selection between the two buttons and turns Start or
 * Confirm into a pick. Picking enters ChildOneSelected or ChildTwoSelected. Confirming the name
 * ends in ChildNameConfirmed, which records the name and choice in Flags, resets ChildStats,
 * equips the favorite toy and transitions to the tutorial or to the dad's bed.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest.src.scenes
{
    public class ChildSelectionScene : DQScene
    {
        /// <summary>
        /// Intro is both the initial state and the state entered once a name is confirmed; only
        /// Selecting and the two naming states get element positions in PlaceElement.
        /// </summary>
        public enum MenuState { Intro, Selecting, ChildOneSelected, ChildTwoSelected }
        public enum ChildNum { One, Two, Brick }

        GameObject m_title;
        PlayerChildClassData m_childDataOne;
        PlayerChildClassData m_childDataTwo;
        ChildClassDisplayCard m_childDisplayOne;
        ChildClassDisplayCard m_childDisplayTwo;
        ChildClassButton m_childButtonOne;
        ChildClassButton m_childButtonTwo;
        PlayerChildClassData m_selectedChild;
        GameObject m_nameEntry;
        /// <summary>
        /// Holds the first names drawn for each slot in LoadChildren. The name field is refilled
        /// from here each time a child is picked, and typed text is not written back.
        /// </summary>
        Dictionary<ChildNum, string> m_childNames;
        MenuStateMachine m_menuControl;
        /// <summary>
        /// Counts Start or Confirm presses while Selecting; it is reset whenever GoToState lands on
        /// Intro or Selecting.
        /// </summary>
        int m_brickPressedNum = 0;
        /// <summary>
        /// 0 is the left child and 1 is the right.
        /// </summary>
        int m_selectIndex = 0;
        GameObject m_arrow;
        VirtualKeyboard m_keyboard;

        /// <summary>
        /// Two children drawn at random stand on pillars under the title, the first facing right
        /// and the second left; an arrow bobs over the one selected. Picking one brings down the
        /// name field and raises the keyboard; confirming the name (Enter, the keyboard's Done, or
        /// picking the same child again) adopts it.
        /// </summary>
        public ChildSelectionScene()
        {
            m_menuControl = new MenuStateMachine((int)MenuState.Intro);
            GameObject stateMachine = new GameObject();
            stateMachine.AddComponent(m_menuControl);
            AddGameObject(stateMachine);

            // Must run before the buttons and cards are built, since they take m_childDataOne and
            // m_childDataTwo.
            LoadChildren();

            m_title = new GameObject("title");
            TextBox titleText = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), TextManager.GetSystemString(SystemTextEnum.System_ChooseAChild), Color.Black);
            titleText.Size = new Vector2(Screen.Width, 48);
            titleText.Alignment = Alignment.Center;
            m_title.AddComponent(titleText);
            AddGameObject(m_title, new Vector2(0, 16));

            // The stands sit at 30% and 70% of the width and 62% down: on a 1280x720 screen, that
            // is (384, 446.4) and (896, 446.4).
            Vector2 standOne = new Vector2(Screen.Width * 0.3f, Screen.Height * 0.62f);
            Vector2 standTwo = new Vector2(Screen.Width * 0.7f, Screen.Height * 0.62f);
            AddGameObject(CreatePillar(), standOne);
            AddGameObject(CreatePillar(), standTwo);

            m_childButtonOne = new ChildClassButton(m_childDataOne);
            // Clicks go through the same handlers as keyboard confirms, so clicking a child that
            // is already chosen confirms its name.
            m_childButtonOne.MouseInput.Clicked = ChildOneSelected;
            AddGameObject(m_childButtonOne, standOne);
            m_childButtonTwo = new ChildClassButton(m_childDataTwo);
            m_childButtonTwo.Sprite.Flippage = SpriteEffects.FlipHorizontally;
            m_childButtonTwo.MouseInput.Clicked = ChildTwoSelected;
            AddGameObject(m_childButtonTwo, standTwo);

            Point cardSize = new Point(300, 100);
            m_childDisplayOne = new ChildClassDisplayCard(m_childDataOne, cardSize);
            m_childDisplayTwo = new ChildClassDisplayCard(m_childDataTwo, cardSize);
            AddGameObject(m_childDisplayOne);
            AddGameObject(m_childDisplayTwo);

            m_arrow = new GameObject("arrow");
            Sprite arrowSprite = new Sprite(Assets.GetTexture2D(TextureEnum.UI_Arrow));
            arrowSprite.CenterOrigin();
            arrowSprite.Scale = Vector2.One * 2;
            m_arrow.AddComponent(arrowSprite);
            // Starts over the left child, matching m_selectIndex 0; Update then eases it to
            // whichever child is selected.
            AddGameObject(m_arrow, standOne + new Vector2(0, -112));

            Vector2 nameSize = new Vector2(240, 32);
            m_nameEntry = new GameObject("nameEntry");
            TextField nameField = new TextField(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.Black);
            nameField.Size = nameSize;
            nameField.BackColor = Color.LightGray;
            nameField.Alignment = Alignment.Center;
            nameField.MaxLength = 12;
            nameField.InFocus = true;
            nameField.EntryConfirmed = ChildNameConfirmed;
            m_nameEntry.AddComponent(nameField);
            // Stays inactive until ChildSelected; GoToState turns it off again on Intro or
            // Selecting.
            m_nameEntry.Active = false;
            AddGameObject(m_nameEntry);

            m_keyboard = new VirtualKeyboard();
            m_keyboard.TextField = nameField;
            AddGameObject(m_keyboard);

            // While choosing, the cards sit under the children and the name field and keyboard
            // wait off screen; while naming, the cards drop away and the field and keyboard come in.
            Vector2 cardOne = new Vector2(standOne.X - cardSize.X / 2, standOne.Y + 24);
            // Cards are centered under each stand, 24 pixels below it: a 300 wide card at x 384
            // starts at x 234.
            Vector2 cardTwo = new Vector2(standTwo.X - cardSize.X / 2, standTwo.Y + 24);
            Vector2 nameAway = new Vector2((Screen.Width - nameSize.X) / 2, -nameSize.Y - 16);
            Vector2 nameIn = new Vector2((Screen.Width - nameSize.X) / 2, 72);
            Vector2 keyboardAway = new Vector2((Screen.Width - m_keyboard.Size.X) / 2, Screen.Height + 16);
            Vector2 keyboardIn = new Vector2((Screen.Width - m_keyboard.Size.X) / 2, Screen.Height - m_keyboard.Size.Y - 16);
            // Naming pushes the cards down a full screen height, off the bottom.
            Vector2 below = new Vector2(0, Screen.Height);
            PlaceElement(m_childDisplayOne, cardOne, cardOne + below);
            PlaceElement(m_childDisplayTwo, cardTwo, cardTwo + below);
            PlaceElement(m_nameEntry, nameAway, nameIn);
            PlaceElement(m_keyboard, keyboardAway, keyboardIn);
        }

        private void PlaceElement(GameObject _element, Vector2 _choosing, Vector2 _naming)
        {
            _element.Position = _choosing;
            // Registers one position per state with the menu machine: the choosing position for
            // Selecting and the naming position for both child states. The element starts at its
            // choosing position.
            m_menuControl.AddElement(_element, (int)MenuState.Selecting, _choosing);
            m_menuControl.AddElement(_element, (int)MenuState.ChildOneSelected, _naming);
            m_menuControl.AddElement(_element, (int)MenuState.ChildTwoSelected, _naming);
        }

        public PlayerChildClassData ChildOneData
        {
            get { return m_childDataOne; }
        }

        public PlayerChildClassData ChildTwoData
        {
            get { return m_childDataTwo; }
        }

        public void GoToState(MenuState _state)
        {
            // The switch reads the machine's current state after the change, not _state.
            m_menuControl.GoToState((int)_state);

            switch ((MenuState)m_menuControl.CurrentState)
            {
                case MenuState.Intro:
                case MenuState.Selecting:
                    m_title.GetComponent<TextBox>().Text = TextManager.GetSystemString(SystemTextEnum.System_ChooseAChild);
                    m_nameEntry.Active = false;
                    m_keyboard.InputEnabled = false;
                    m_brickPressedNum = 0;
                    break;
                case MenuState.ChildOneSelected:
                    m_selectedChild = m_childDataOne;
                    // The field gets this slot's pregenerated name, which the player can then
                    // edit.
                    m_nameEntry.GetComponent<TextField>().Text = m_childNames[ChildNum.One];
                    break;
                case MenuState.ChildTwoSelected:
                    m_selectedChild = m_childDataTwo;
                    m_nameEntry.GetComponent<TextField>().Text = m_childNames[ChildNum.Two];
                    break;
                default:
                    break;

            }
        }

        public override void Init()
        {
            base.Init();

            Screen.BackColor = Color.White;

            // Starts in Selecting so the elements take their choosing positions.
            GoToState(MenuState.Selecting);
        }

        private void SetChildSelectIndex(int _index)
        {
            // Returns early on an unchanged index, so the footstep plays only when the selection
            // actually moves.
            if(m_selectIndex == _index)
            {
                return;
            }

            m_selectIndex = _index;

            Audio.PlaySound(DadMath.Choose<SfxEnum>(new SfxEnum[] { SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3 }), 0.5f);
        }

        public override void Update()
        {
            base.Update();

            if(Input.Keyboard.Pressed(Microsoft.Xna.Framework.Input.Keys.D0))
            {
                Debug.DebugDraw = !Debug.DebugDraw;
            }

            if(m_menuControl.CurrentState == (int)MenuState.Selecting)
            {
                if(m_selectIndex == 1)
                {
                    if(GameInput.GetInput(GameInput.SpecialInput.LeftPressed) ||
                        (Input.Mouse.PositionDelta != Vector2.Zero && m_childButtonOne.MouseInput.MouseHover))
                    {
                        SetChildSelectIndex(0);
                    }
                }
                else if(m_selectIndex == 0)
                {
                    if (GameInput.GetInput(GameInput.SpecialInput.RightPressed) ||
                        (Input.Mouse.PositionDelta != Vector2.Zero && m_childButtonTwo.MouseInput.MouseHover))
                    {
                        SetChildSelectIndex(1);
                    }
                }

                if(m_selectIndex == 0)
                {
                    m_childButtonOne.Selected = true;
                    m_childButtonTwo.Selected = false;
                }
                else
                {
                    m_childButtonOne.Selected = false;
                    m_childButtonTwo.Selected = true;
                }

                var toButton = m_selectIndex == 0 ? m_childButtonOne : m_childButtonTwo;
                // Each update eases the arrow a fraction Time.DeltaTime * 20 of the way toward a
                // point 112 pixels above the button. The target bobs 8 pixels on a sine at 6
                // radians per second. At 60 frames per second, the arrow covers about a third of
                // the gap per frame.
                m_arrow.Position = Vector2.Lerp(m_arrow.Position, toButton.Position + new Vector2(0, -112) + new Vector2(0, (float)Math.Sin(Time.TotalTime * 6) * 8), Time.DeltaTime * 20);

                m_arrow.Visible = true;
            }
            else
            {
                m_arrow.Visible = false;
            }

            if(GameInput.GetInput(GameInput.SpecialInput.StartPressed) || GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
            {
                // In the naming states these inputs do nothing here; the name is confirmed through
                // the field, the keyboard or a repeated click.
                switch ((MenuState)m_menuControl.CurrentState)
                {
                    case MenuState.Selecting:
                        m_brickPressedNum++;
                        // The eleventh press counted while still in Selecting skips the pick and
                        // adopts a random Brick class child instead.
                        if(m_brickPressedNum > 10) { ConfirmBrick(); return; }

                        if(m_selectIndex == 0)
                        {
                            ChildOneSelected();
                        }
                        else
                        {
                            ChildTwoSelected();
                        }
                        break;
                    case MenuState.ChildOneSelected:
                        break;
                    case MenuState.ChildTwoSelected:
                        break;

                }
            }
        }

        private void ConfirmBrick()
        {
            // Sets m_selectedChild before ChildNameConfirmed, which reads it, and names the child
            // with a random first name without showing the field.
            m_selectedChild = PlayerManager.GetRandomChildClassOfType(ChildClassType.Brick);
            ChildNameConfirmed(Names.GetRandomName().FirstName);
        }

        private void ChildOneSelected()
        {
            // From Selecting this only opens naming; from ChildOneSelected a second pick confirms
            // the name in the field. In ChildTwoSelected it does nothing.
            if (m_menuControl.CurrentState == (int)MenuState.Selecting)
            {
                GoToState(MenuState.ChildOneSelected);
                // Both flags are written each time, so exactly one side is marked as chosen.
                Flags.SetBool(FlagType.RightChildSelected, false);
                Flags.SetBool(FlagType.LeftChildSelected, true);
                ChildSelected();
            }
            else if (m_menuControl.CurrentState == (int)MenuState.ChildOneSelected)
            {
                Flags.SetBool(FlagType.RightChildSelected, false);
                Flags.SetBool(FlagType.LeftChildSelected, true);
                ConfirmChildName();
            }
        }

        private void ChildTwoSelected()
        {
            if (m_menuControl.CurrentState == (int)MenuState.Selecting)
            {
                GoToState(MenuState.ChildTwoSelected);
                Flags.SetBool(FlagType.RightChildSelected, true);
                Flags.SetBool(FlagType.LeftChildSelected, false);
                ChildSelected();
            }
            else if (m_menuControl.CurrentState == (int)MenuState.ChildTwoSelected)
            {
                Flags.SetBool(FlagType.RightChildSelected, true);
                Flags.SetBool(FlagType.LeftChildSelected, false);
                ConfirmChildName();
            }
        }

        public void ChildSelected()
        {
            m_title.GetComponent<TextBox>().Text = TextManager.GetSystemString(SystemTextEnum.System_NameYourChild);

            m_nameEntry.Active = true;
            m_nameEntry.GetComponent<TextField>().SetCursorToEnd();
            m_keyboard.InputEnabled = true;

            Audio.PlaySound(SfxEnum.UI_Confirm, 0.5f);
        }

        public void ConfirmChildName()
        {
            ChildNameConfirmed(m_nameEntry.GetComponent<TextField>().Text);
        }

        /// <summary>
        /// Expects m_selectedChild to be set by GoToState or ConfirmBrick. Going to Intro disables
        /// the field and keyboard and resets the press counter before the scene change starts.
        /// </summary>
        public void ChildNameConfirmed(string _name)
        { 
            m_keyboard.InputEnabled = false;
            GoToState(MenuState.Intro);

            Flags.SetString(FlagType.PlayerChildName, _name);
            Flags.SetBool(FlagType.PlayerHasChild, true);
            ChildStats.Reset(m_selectedChild);


            ToyEnum toyEnum;
            // A favorite toy that does not parse as a ToyEnum equips nothing instead of failing.
            if(Enum.TryParse(m_selectedChild.FavoriteToy, out toyEnum))
            {
                Inventory.EquipToy(Inventory.CreateToyInfo(toyEnum), 0);
            }

            // Until FirstChildSelect is set, confirming goes to the Tutorial level tagged
            // FirstChildSelect; once it is set, confirming goes to the DadHouse level tagged
            // DadBed.
            if (!Flags.GetBool(FlagType.FirstChildSelect))
            {
                LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "FirstChildSelect", TransitionEffect.FadeToWhite, 0.75f, true);
                Flags.SetBool(FlagType.FirstChildSelect, true);
            }
            else
            {
                LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.DadHouse, "DadBed", TransitionEffect.FadeToWhite, 0.75f, true);
            }

            Audio.PlaySound(SfxEnum.UI_ConfirmBig, 0.4f);
        }

        GameObject CreatePillar()
        {
            GameObject pillar = new GameObject();
            Sprite sprite = new Sprite(Assets.GetTexture2D(TextureEnum.ChildSelectPillar), new Rectangle());
            // The origin is centered horizontally and 16 pixels down from the top, so the stand
            // point falls 16 pixels below the sprite's top edge.
            sprite.Origin = new Vector2(sprite.Width / 2, 16);
            pillar.AddComponent(sprite);
            pillar.RenderLayer = 100;
            return pillar;
        }

        public void LoadChildren()
        {
            // Two Next calls draw the two class types from the unlocked bag, and each type then
            // gets a random unlocked child of that type.
            ShuffleBag<ChildClassType> unlockedBag = PlayerManager.GetUnlockedClassTypes();

            m_childDataOne = PlayerManager.GetRandomUnlockedChildOfType(unlockedBag.Next());
            m_childDataTwo = PlayerManager.GetRandomUnlockedChildOfType(unlockedBag.Next());

            m_childNames = new Dictionary<ChildNum, string>();
            m_childNames.Add(ChildNum.One, Names.GetRandomName().FirstName);
            m_childNames.Add(ChildNum.Two, Names.GetRandomName().FirstName);
        }
    }
}
