/*
 * Holds one named flag's bool, int and string values plus a permanent marker, with each field
 * reachable through both a property and a matching Get/Set method. The public properties are what
 * Newtonsoft writes and reads when permanent flags are saved to and loaded from JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DadQuest
{
  public class FlagInstance
  {
    private string m_name;
    private bool m_bool;
    private int m_int;
    /// <summary>
    /// Starts as an empty string so a flag that was never set reads as "" rather than null.
    /// </summary>
    private string m_string = "";
    private bool m_permanent;

    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    public bool BoolValue
    {
      get { return m_bool; }
      set { m_bool = value; }
    }

    public int IntValue
    {
      get { return m_int; }
      set { m_int = value; }
    }

    public string StringValue
    {
      get { return m_string; }
      set { m_string = value; }
    }

    public bool Permanent
    {
      get { return m_permanent; }
      set { m_permanent = value; }
    }
    public FlagInstance(string _newName)
    {
      m_name = _newName;
      m_bool = false;
      m_int = 0;
      m_string = "";
      m_permanent = false;
    }

        public bool GetBool()
        {
            return m_bool;
        }

    public void SetBool(bool _newBool)
    {
      m_bool = _newBool;
    }

    public int GetInt()
    {
      return m_int;
    }

    public void SetInt(int _newInt)
    {
      m_int = _newInt;
    }

    public string GetString()
    {
      return m_string;
    }

    public void SetString(string _newString)
    {
      m_string = _newString;
    }

    public bool GetPermanent()
    {
      return m_permanent;
    }

    public void SetPermanent(bool _newValue)
    {
      m_permanent = _newValue;
    }

    /// <summary>
    /// Clears only the values; the name and the permanent marker are kept, so a reset flag is still
    /// saved as permanent.
    /// </summary>
    public void ResetValues()
    {
      m_bool = false;
      m_int = 0;
      m_string = "";
    }

  }
}
