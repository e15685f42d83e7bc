/*
 * Plain holders for the settings of one scene and of one region. Each constructor only sets the
 * starting capacity of its string list, and the list setters swap in a whole new list.
 */
namespace DadQuest.src.levelgeneration;

using System.Collections.Generic;
using DadQuest.src.audio;


public class SceneDataParameters
{
  private List<string> m_chunks;
  public SceneTransitionInfo TransitionInfo;
  public ParallaxInfo ParallaxInfo;
  public AudioInfo BackgroundMusic;
  public bool IsInterior;
  public List<string> Chunks
  {
    get {return m_chunks;}
    set {m_chunks = value;}
  }
  public SceneDataParameters(int _preloadNum)
  {
    m_chunks = new List<string>(_preloadNum);
  }
}

public class RegionDataParameters
{
  private List<string> m_sceneList;
  public ParallaxInfo ParallaxInfo;
  public AudioInfo BackgroundMusic;
  public List<string> SceneList
  {
    get {return m_sceneList;}
    set {m_sceneList = value;}
  }
  public RegionDataParameters(int _preloadNum)
  {
    m_sceneList = new List<string>(_preloadNum);
  }
}
