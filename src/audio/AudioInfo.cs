/*
 * Names a sound effect by its SfxEnum member name, with an optional volume, in a form that can be
 * read from JSON; AudioEnum turns the stored name back into the enum value.
 */
namespace DadQuest.src.audio;

using System;
using Newtonsoft.Json;
using DadQuest.Data;

public class AudioInfo
{
  public string AudioName;
  public float? Volume;

  public SfxEnum? AudioEnum
  {
    get
    {
      if(AudioName == null)
      {
        return null;
      }
      // Enum.Parse throws if AudioName is not an exact SfxEnum member name.
      return (SfxEnum)Enum.Parse(typeof(SfxEnum), AudioName);
    }
  }

  /// <summary>
  /// Newtonsoft builds instances through this constructor, so Volume stays null unless the JSON
  /// sets it.
  /// </summary>
  [JsonConstructor]
  public AudioInfo(string _name)
  {
    AudioName = _name;
  }

  public AudioInfo(SfxEnum _name, float _volume)
  {
    AudioName = _name.ToString();
    Volume = _volume;
  }

  /// <summary>
  /// Returns false for a null info and for an info with no name.
  /// </summary>
  public static bool HasAudio(AudioInfo _info)
  {
    if(_info != null)
    {
      return _info.AudioEnum.HasValue;
    }
    return false;
  }
}
