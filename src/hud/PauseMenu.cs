/*
 * A pause menu with two tabs on the left, one for the dad and one for the child, each opening its
 * own page (DadPauseMenu or ChildPauseMenu). The pages are added to the scene as separate objects.
 * Opening the menu pauses the game, hides the "Hud" instance and opens the page for m_openState.
 * m_openState is stored in the PauseMenuState flag on every tab switch and read back in the
 * constructor, so a new instance reopens the last tab. The child tab works only when the
 * HasChildGear flag is set. Each LateUpdate while Open or Opening, DrawTriangle passes the effect
 * three points in screen fractions, from the open tab to the left edge of its page.
 */
namespace DadQuest.src.hud;

using DadQuest.src.components;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using DadQuest.src.player.child;
using DadQuest.src.player;
using Dad;
using DadQuest.src.events;
using System;
using Assets = DadQuest.Assets;

public class PauseMenu : HudMenu
{
  private enum OpenState
  {
    Dad,
    Child
  }

  private OpenState m_openState;

  Box m_backBox;

  ChildPauseMenu m_childMenu;
  DadPauseMenu m_dadMenu;

  DQGameObject m_dadTab,m_childTab;
  DQGameObject m_triangle;
  TextBox m_controlTip;
  
  /// <summary>
  /// A dark backdrop that slides up over the level, with the dad's and the child's tabs down its
  /// left side; each tab's page slides in from the right, and a triangle joins the open tab to its
  /// page.
  /// </summary>
  public PauseMenu() : base("pauseMenu")
  {
    m_backBox = new Box(Screen.Dimensions.ToPoint(), new Color(Color.Black, 0.6f));
    AddComponent(m_backBox);

    m_dadMenu = new DadPauseMenu();
    m_childMenu = new ChildPauseMenu();

    // Only the 64x64 rectangle at the top-left of the dad's texture is shown on the tab.
    Sprite dadSprite = new Sprite(DadStats.Dad.GetPlayerTexture(), new Rectangle(0, 0, 64, 64));
    m_dadTab = CreateTab(dadSprite);
    m_dadTab.GetComponent<MouseClickListener>().Clicked = DadTabClicked;
    // The tabs sit 100 units apart: dad at (100, 150), child at (100, 250).
    m_menuElements.Add(m_dadTab, new Vector2(100, 150));

    m_childTab = CreateTab(new Sprite(ChildStats.Child.GetTexture()));
    m_childTab.GetComponent<MouseClickListener>().Clicked = ChildTabClicked;
    m_childTab.GetComponent<BorderBox>().Color = Color.LightGray;
    m_menuElements.Add(m_childTab, new Vector2(100, 250));

    // The triangle is drawn by its effect over a screen-sized box, between the points DrawTriangle
    // gives it.
    m_triangle = new DQGameObject("pauseMenuTriangle", null);
    m_triangle.RenderLayer = RenderLayer;
    m_triangle.RenderSetting.Type = RenderSetting.Type;
    m_triangle.RenderSetting.Effect = Assets.GetEffectCopy(EffectEnum.triangle);
    m_triangle.AddComponent(new Box(Screen.Dimensions.ToPoint(), new Color(232, 220, 190, 160)));
    m_triangle.Visible = false;

    // The hint line sits 40 units above the bottom of the screen, across its full width, and is
    // shown only when a gamepad is connected and the child gear is owned.
    m_controlTip = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "LB / RB: switch tabs", Color.White);
    m_controlTip.Size = new Vector2(Screen.Width, 32);
    m_controlTip.Offset = new Vector2(0, Screen.Height - 40);
    m_controlTip.Alignment = Alignment.Center;
    m_controlTip.Visible = false;
    AddComponent(m_controlTip);
    GameInput.GP.ConnectionChanged += GP_ConnectionChanged;

    // Reopens on the tab that was open last.
    m_openState = (OpenState)Flags.GetInt(FlagType.PauseMenuState);
    if(m_openState == OpenState.Child)
    {
      m_dadTab.GetComponent<BorderBox>().Color = Color.LightGray;
      m_childTab.GetComponent<BorderBox>().Color = Color.White;
    }

    SubscribeToEvent(EventType.OpenHeirloomInventory);

    Position = new Vector2(0, Screen.Height);
    SetOpenPosition(Vector2.Zero);
  }

  public override void Added()
  {
    base.Added();
    // These three objects are not in m_menuElements, so they are added to the scene here instead
    // of by AddMenuElementsToScene.
    Scene.AddGameObject(m_triangle);
    Scene.AddGameObject(m_childMenu);
    Scene.AddGameObject(m_dadMenu);
  }

  public override void Removed()
  {
    base.Removed();
    Scene.RemoveGameObject(m_triangle);
  }

  public override void GoToState(MenuState _state)
  {
    base.GoToState(_state);

    switch(_state)
    {
      case MenuState.Opening:
      {
        Pause.Set(true);
        Active = true;

        AddMenuElementsToScene();

        // We do this so that the HUD is hidden
        Scene.GetInstance("Hud").Visible = false;

        m_dadMenu.Active = true;
        // Without the child gear, the child tab is hidden and turned off, so it cannot be clicked.
        if(Flags.GetBool(FlagType.HasChildGear))
        {
          m_childMenu.Active = true;
          m_childTab.Visible = true;
        }
        else
        {
          m_childTab.Visible = false;
          m_childTab.Active = false;
        }

        
        // The child's texture is read again on every opening so the tab shows the current one.
        UpdateGraphics();        


        foreach(GameObject g in m_menuControl.Elements)
        {
          g.Active = true;
        }
        
        if(m_openState == OpenState.Child)
        {
          m_childMenu.Open();
        }
        else
        {
          m_dadMenu.Open();
        }

        
        m_triangle.Visible = true;

        m_controlTip.Visible = Flags.GetBool(FlagType.HasChildGear) && GameInput.GP.IsConnected();
      }
      break;

      case MenuState.Closed:
      {
        Pause.Set(false);
        Active = true;

        Scene.GetInstance("Hud").Visible = true;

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

      case MenuState.Closing:
      {
        // Only pages that are open or opening are told to close.
        if(m_childMenu.GetMenuState() == MenuState.Open || m_childMenu.GetMenuState() == MenuState.Opening)
        {
          m_childMenu.Close();
        }

        if(m_dadMenu.GetMenuState() == MenuState.Open || m_dadMenu.GetMenuState() == MenuState.Opening)
        {
          m_dadMenu.Close();
        }

        // The triangle is hidden as soon as closing starts, and LateUpdate also stops drawing it
        // then.
        m_triangle.Visible = false;
      }
      break;

      case MenuState.Open:
      {
        foreach(GameObject g in m_menuElements.Keys)
        {
          g.Active = true;
          g.Position = Position + m_menuElements[g];
        }
      }
      break;
    }
  }

  private void UpdateGraphics()
  {
    Sprite childSprite = m_childTab.GetComponent<Sprite>();
    childSprite.SourceTexture = ChildStats.Child.GetTexture();
    // The source rectangle is reset to the whole new texture and the origin recentred, since the
    // texture may have changed size.
    childSprite.SourceRect = childSprite.SourceTexture.Bounds;
    childSprite.CenterOrigin();
  }
    
  private void GP_ConnectionChanged(GamePadInput gamePad, bool connected)
  {
    // The non-short-circuit & gives the same result as && for two bools.
    m_controlTip.Visible = Flags.GetBool(FlagType.HasChildGear) & connected;
  }

  protected override void HandleEvent(GameEvent _gameEvent)
  {
    base.HandleEvent(_gameEvent);

    if(_gameEvent.Type == EventType.OpenHeirloomInventory)
    {
      Open();
    }
  }

  public DQGameObject CreateTab(Sprite _sprite)
  {
    // Tabs draw one RenderLayer below the menu, with its render type.
    DQGameObject parentObject = new (null, null)
    {
      RenderLayer = RenderLayer - 1,
      RenderSetting = { Type = RenderSetting.Type },
    };
    
    _sprite.CenterOrigin();
    // The border, sprite and click area are all 64x64 and centred on the tab's position by the
    // (-32, -32) offset.
    BorderBox border = new BorderBox(size: new Point(64,64), texture: Assets.GetTexture2D(TextureEnum.Border_HeirloomBox), cornerSize: new Point(8,8));
    border.Offset = new Vector2(-32,-32);
    MouseClickListener mouseListener = new MouseClickListener(new Vector2(-32,-32), new Vector2(64,64));

    parentObject.AddComponent(border);
    parentObject.AddComponent(_sprite);
    parentObject.AddComponent(mouseListener);
    return parentObject;
  }

  private void ChildTabClicked()
  {
    OpenChildTab();
  }

  private void DadTabClicked()
  {
    OpenDadTab();
  }

  private void OpenChildTab()
  {
    // The HasChildGear check also keeps the shoulder buttons from switching to the child when it
    // has no gear.
    if(m_openState == OpenState.Child || !Flags.GetBool(FlagType.HasChildGear))
    {
      return;
    }

    m_dadMenu.Close();
    m_childMenu.Open();
    
    m_openState = OpenState.Child;
    // Saving here lets the constructor reopen this tab next time.
    Flags.SetInt(FlagType.PauseMenuState, (int)m_openState);

    
    m_dadTab.GetComponent<BorderBox>().Color = Color.LightGray;
    m_childTab.GetComponent<BorderBox>().Color = Color.White;
  }

  private void OpenDadTab()
  {
    if(m_openState == OpenState.Dad)
    {
      return;
    }

    // Closing the child page also runs when the child gear was never owned.
    m_childMenu.Close();
    m_dadMenu.Open();
    
    m_openState = OpenState.Dad;
    Flags.SetInt(FlagType.PauseMenuState, (int)m_openState);
    
    m_childTab.GetComponent<BorderBox>().Color = Color.LightGray;
    m_dadTab.GetComponent<BorderBox>().Color = Color.White;
  }
  
  public override void Update()
  {
    base.Update();

    if(GetMenuState() == MenuState.Open)
    {
      if(GameInput.GetInput(GameInput.SpecialInput.InventoryPressed))
      {
        Close();
      }

      // With only two tabs, left and right both just toggle.
      if(
        GameInput.GetInput(GameInput.SpecialInput.MenuTabLeftPressed) || 
        GameInput.GetInput(GameInput.SpecialInput.MenuTabRightPressed)
      )
      {
        if(m_openState == OpenState.Dad)
        {
          OpenChildTab();
        }
        else 
        {
          OpenDadTab();
        }
      }
    }
  }

  public override void LateUpdate()
  {
    base.LateUpdate();

    if(GetMenuState() == MenuState.Open || GetMenuState() == MenuState.Opening)
    {
      DrawTriangle();
    }
  }

  private void DrawTriangle()
  {
    // The triangle's base is a vertical edge 96 tall on the page's left x, centred 52 below the
    // page's top. For a page at (400, 100) this gives (400, 104) and (400, 200), and the apex is
    // the tab's centre.
    float offset = 96;
    Vector2[] points = new Vector2[3];
    if(m_openState == OpenState.Dad)
    {
      points[0] = m_dadTab.Position;
      points[1] = m_dadMenu.Position + new Vector2(0,52) + new Vector2(0,-offset/2);
      points[2] = points[1] + new Vector2(0, offset);
    }
    else 
    {      
      points[0] = m_childTab.Position;
      points[1] = m_childMenu.Position + new Vector2(0,52) + new Vector2(0,-offset/2);
      points[2] = points[1] + new Vector2(0, offset);
    }

    for(int i = 0; i < points.Length; i++)
    {
      // Each point is divided by the screen size, giving 0..1 fractions for the effect's points
      // parameter; for example, x 640 on a 1280-wide screen becomes 0.5.
      points[i] /= Screen.Dimensions;  
    }

    m_triangle.RenderSetting.Effect.Parameters["points"].SetValue(points);
  }
}
