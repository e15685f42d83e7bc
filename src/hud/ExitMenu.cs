/*
 * A pause-style menu with three buttons (Back, Controls, Exit to Title) and a card of controls
 * that replaces them. It opens on the OpenExitMenu event. Opening pauses the game, hides the "Hud"
 * instance and resets to Selection, and the Closed state undoes all of this. m_selectIndex is
 * shared by mouse hover and keyboard or pad input, so both drive the same highlight, and Confirm
 * runs the same Clicked delegate that a mouse click runs. m_openState decides which inputs Update
 * reads: arrows and Confirm in Selection, only Back or Confirm on the card.
 */
namespace DadQuest.src.hud;

using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.scenes;
using Dad.components;
using System.Collections.Generic;
using Dad;
using Microsoft.Xna.Framework;
using Assets = DadQuest.Assets;

public class ExitMenu : HudMenu
{
  public enum OpenState
  {
    Selection,
    ControlDisplay
  }

  

  private OpenState m_openState;
  Box m_backBox;
  DQGameObject m_backButton;
  DQGameObject m_exitButton;
  DQGameObject m_controlsButton;
  int m_selectIndex;
  List<DQGameObject> m_buttons;
  DQGameObject m_controlDisplay;
  Vector2 m_buttonSize;
  float m_buttonSpacing;
  
  /// <summary>
  /// A dark backdrop that slides up over the level with three buttons down its middle (Back,
  /// Controls, Exit to Title), and a card of the controls shown in place of them.
  /// </summary>
  public ExitMenu() : base("exitMenu")
  {
    m_backBox = new Box(Screen.Dimensions.ToPoint(), new Color(Color.Black, 0.6f));
    AddComponent(m_backBox);

    m_buttonSize = new Vector2(200, 44);
    m_buttonSpacing = 60;

    m_backButton = CreateButton("Back");
    m_backButton.GetComponent<MouseClickListener>().Clicked = BackButtonClicked;
    m_controlsButton = CreateButton("Controls");
    m_controlsButton.GetComponent<MouseClickListener>().Clicked = ControlsButtonClicked;
    m_exitButton = CreateButton("Exit to Title");
    m_exitButton.GetComponent<MouseClickListener>().Clicked = ExitButtonClicked;

    m_buttons = new List<DQGameObject> { m_backButton, m_controlsButton, m_exitButton };
    for(int i = 0; i < m_buttons.Count; i++)
    {
      // The offset (i - 1) * 60 puts the three buttons at screen centre -60, centre and centre +60
      // on the y axis, with Controls in the middle.
      m_menuElements.Add(m_buttons[i], new Vector2(Screen.Width / 2, Screen.Height / 2 + (i - 1) * m_buttonSpacing));
    }

    m_controlDisplay = new DQGameObject(null, null);
    Point cardSize = new Point(420, 300);
    BorderBox card = new BorderBox(cardSize, Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), new Point(8, 8));
    // A negative half-size offset centres the 420x300 card on the object's position, which is
    // placed at screen centre below.
    card.Offset = -cardSize.ToVector2() / 2;
    m_controlDisplay.AddComponent(card);
    TextBox controls = new TextBox(Assets.GetSpriteFont(FontEnum.Default), 
      "Move: A / D\nJump: Space\nThrow: Left Mouse\nMelee: Right Mouse\nInteract: E\nInventory: Tab\nToggle HUD: Q\nPause: Escape", Color.Black);
    controls.Size = cardSize.ToVector2();
    controls.Offset = card.Offset;
    controls.Alignment = Alignment.Center;
    m_controlDisplay.AddComponent(controls);
    m_controlDisplay.Visible = false;
    m_menuElements.Add(m_controlDisplay, Screen.Dimensions / 2);

    SubscribeToEvent(EventType.OpenExitMenu);

    // The menu starts one screen height below the view, and (0, 0) is the position it reaches when
    // open.
    Position = new Vector2(0, Screen.Height);
    SetOpenPosition(Vector2.Zero);
  }

  public override void Added()
  {
    base.Added();
    // SetSelectIndex returns early when the index is unchanged. Setting 1 first forces the call
    // with 0 to restyle every button, even though the field starts at 0.
    m_selectIndex = 1;
    SetSelectIndex(0);
  }

  /// <summary>
  /// The selected border grows by 16x8, to 216x52, and is recentred with offset (-108, -26). The
  /// others go back to 200x44 at (-100, -22) in light gray.
  /// </summary>
  private void SetSelectIndex(int selectIndex)
  {
    if(selectIndex == m_selectIndex)
    {
      return;
    }

    m_selectIndex = selectIndex;

    for(int i = 0; i < m_buttons.Count; i++)
    {
      BorderBox border = m_buttons[i].GetComponent<BorderBox>();

      if(i == selectIndex)
      {        
        border.Color = Color.White;
        border.Size = m_buttonSize.ToPoint() + new Point(16, 8);
        border.Offset = -border.Size.ToVector2() / 2;
      }
      else 
      {
        border.Color = Color.LightGray;
        border.Size = m_buttonSize.ToPoint();
        border.Offset = -border.Size.ToVector2() / 2;
      }
    }
  }

  private void MouseClick_HoverChanged(MouseClickListener handler, bool hover)
  {
    // While the controls card is shown, hovering must not move the highlight.
    if(m_openState != OpenState.Selection)
    {
      return;
    }

    for(int i = 0; i < m_buttons.Count; i++)
    {
      if(m_buttons[i].GetComponent<MouseClickListener>() == handler)
      {
        SetSelectIndex(i);
      }
    }
  }

  /// <summary>
  /// The border and text are centred on the object's position, and the click area covers the text
  /// box's 200x44 rectangle. That area does not grow when the border is enlarged for selection.
  /// </summary>
  private DQGameObject CreateButton(string v)
  {
    // Each button is drawn one RenderLayer below the menu, with the menu's render type.
    DQGameObject parentObject = new (null, null)
    {
      RenderLayer = RenderLayer - 1,
      RenderSetting = { Type = RenderSetting.Type },
    };

    BorderBox border = new BorderBox(size: m_buttonSize.ToPoint(), texture: Assets.GetTexture2D(TextureEnum.Border_Black_0), cornerSize: new Point(16,16));
    border.Offset = -m_buttonSize / 2;
    
    parentObject.AddComponent(border);

    TextBox textBox = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), v, Color.Black);

    textBox.Alignment = Alignment.Center;
    textBox.Size = m_buttonSize;
    textBox.Offset = -m_buttonSize / 2;
    


    parentObject.AddComponent(textBox);

    MouseClickListener mouseListener = new MouseClickListener(textBox.Offset, textBox.Size);

    parentObject.AddComponent(mouseListener);
    
    mouseListener.HoverChanged += MouseClick_HoverChanged;

    return parentObject;
  }

  private void BackButtonClicked()
  {
    Close();  
  }

  private void ControlsButtonClicked()
  {
    GoToOpenState(OpenState.ControlDisplay);
  }

  private void ExitButtonClicked()
  {
    GoToMainMenu();
  }

  private void GoToMainMenu()
  {
    // The open menu paused the game; the title must not start paused (its sign post would not
    // take input).
    Pause.Set(false);
    SceneManager.GotoScene(new MainMenuScene(MainMenuScene.MenuState.GameSelection));
  }
  
  public override void GoToState(MenuState _state)
  {
    base.GoToState(_state);

    switch(_state)
    {
      case MenuState.Opening:
      {
        // Pause.Set(true) on opening is paired with Pause.Set(false) in Closed and in
        // GoToMainMenu.
        Pause.Set(true);
        Active = true;

        AddMenuElementsToScene();

        // We do this so that the HUD is hidden
        Scene.GetInstance("Hud").Visible = false;

        foreach(GameObject g in m_menuControl.Elements)
        {
          g.Active = true;
        }

        // Each opening starts on the buttons, even if the card was left showing.
        GoToOpenState(OpenState.Selection);

      }
      break;

      case MenuState.Closed:
      {
        Pause.Set(false);
        // Active stays true while closed, unlike the menu elements.
        Active = true;

        Scene.GetInstance("Hud").Visible = true;

        // Every element is turned off and snapped to its offset from the menu's position, so the
        // next opening starts from a known layout.
        foreach(GameObject g in m_menuElements.Keys)
        {
          g.Active = false;
          g.Position = Position + m_menuElements[g];
        }

        foreach(GameObject g in m_menuControl.Elements)
        {
          g.Active = false;
        }

      }
      break;

      case MenuState.Open:
      {
        // Once open, the elements are snapped to their final offsets from the menu's position.
        foreach(GameObject g in m_menuElements.Keys)
        {
          g.Active = true;
          g.Position = Position + m_menuElements[g];
        }
      }
      break;
    }
  }

  protected override void HandleEvent(GameEvent _gameEvent)
  {
    base.HandleEvent(_gameEvent);

    if(_gameEvent.Type == EventType.OpenExitMenu)
    { 
      Open();
    }
  }

  public void GoToOpenState(OpenState _state)
  {
    m_openState = _state;
    switch(m_openState)
    {
      case OpenState.Selection:
      {
        m_controlDisplay.Visible = false;
      }
      break;
      case OpenState.ControlDisplay:
      {
        m_controlDisplay.Visible = true;
      }
      break;
    }
  }

  /// <summary>
  /// Input is read only while fully open, not during Opening or Closing.
  /// </summary>
  public override void Update()
  {
    base.Update();
    

    if(GetMenuState() == MenuState.Open)
    {
      if(m_openState == OpenState.Selection)
      {
        if(
          GameInput.GetInput(GameInput.SpecialInput.PausePressed)||
          GameInput.GetInput(GameInput.SpecialInput.BackPressed)
        )
        {
          Close();
        }

        // Up and Down are clamped to 0..2 with no wrap-around.
        if(GameInput.GetInput(GameInput.SpecialInput.DownPressed))
        {
          if(m_selectIndex < m_buttons.Count - 1) 
          {
            SetSelectIndex(m_selectIndex + 1);
          }
        }

        if(GameInput.GetInput(GameInput.SpecialInput.UpPressed))
        {
          if(m_selectIndex > 0) 
          {          
            SetSelectIndex(m_selectIndex - 1);
          }
        }

        if(GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
        {
          // When this runs the Controls delegate, the else-if below is skipped in the same frame,
          // so the Confirm press that opens the card does not close it again.
          m_buttons[m_selectIndex].GetComponent<MouseClickListener>().Clicked?.Invoke();
        }
      }
      else if(m_openState == OpenState.ControlDisplay)
      {
        // Pause does not leave the card; only Back or Confirm return to the buttons.
        if(
          GameInput.GetInput(GameInput.SpecialInput.BackPressed) || 
          GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed)
        )
        {
          GoToOpenState(OpenState.Selection);
        }
      }
    }
  }
}
