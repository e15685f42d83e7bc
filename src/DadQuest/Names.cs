/*
 * Loads the NPC name list from a JSON asset into a dictionary keyed by first name, giving repeated
 * first names a numeric suffix so every entry gets its own key. Init then copies every dictionary
 * value into a shuffle bag for random draws. Init must run before GetName, GetRandomName or the
 * two accessors, since both fields are null until then.
 */
using System;
using System.Collections.Generic;
using Dad;
using Newtonsoft.Json;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DadQuest;
using DadQuest.src;
using DadQuest.src.player;

namespace DadQuest
{
    public struct Name
    {
        private string m_firstName;
        private string m_lastName;

        public string FirstName
        {
            get { return m_firstName; }
            set { m_firstName = value; }
        }
        public string LastName
        {
            get { return m_lastName; }
            set { m_lastName = value; }
        }

        public Name(string _firstName, string _lastName)
        {
            m_firstName = _firstName;
            m_lastName = _lastName;
        }

        public override string ToString()
        {
            // A null part appears as empty text, so a missing last name gives "Sam " with a
            // trailing space.
            return FirstName + " " + LastName;
        }
    }

    public static class Names
    {
        private static Dictionary<string, Name> m_nameDictionary;
        private static ShuffleBag<Name> m_nameBag;

        public static Dictionary<string, Name> NameDictionary
        {
            get { return m_nameDictionary; }
        }
        public static ShuffleBag<Name> NameBag
        {
            get { return m_nameBag; }
        }

        public static void Init()
        {
            LoadNames(JsonEnum.NPCNamesDefine, ref m_nameDictionary);
            GenerateNameBag();
        }

        private static void LoadNames(JsonEnum _namesEnum, ref Dictionary<string, Name> _namesDictionaryRef)
        {
            List<Name> nameList = JsonConvert.DeserializeObject<List<Name>>(Assets.GetJSON(_namesEnum));
            int namesTotal = nameList.Count;

            // Hack to differentiate duplicate first names
            // could probably be done better
            Dictionary<string, int> dupeFirstNameNumLookup = new Dictionary<string, int>(10);
            _namesDictionaryRef = new Dictionary<string, Name>(namesTotal);

            for (int i = 0; i < namesTotal; ++i)
            {
                Name name = nameList[i];
                // The first occurrence of a first name is keyed by the bare name and is never
                // replaced by later ones.
                if (!_namesDictionaryRef.ContainsKey(name.FirstName))
                {
                    _namesDictionaryRef.Add(name.FirstName, nameList[i]);
                    continue;
                }

                // The counter for a repeated name starts at 0 and is read back as the starting
                // lookup number.
                int lookupNumber = -1;
                if (!dupeFirstNameNumLookup.ContainsKey(name.FirstName))
                {
                    dupeFirstNameNumLookup.Add(name.FirstName, 0);
                }
                lookupNumber = dupeFirstNameNumLookup[name.FirstName];

                // The scan reduces the lookup number at each entry sharing this first name and
                // bumps the stored counter once it reaches 0. Traced: the second "Sam" enters with
                // 0 and bumps at the first match, giving 1; the third enters with 1, drops to 0
                // and gives 2; the fourth enters with 2 and bumps at the second match, giving 3.
                for (int j = 0; j < namesTotal; ++j)
                {
                    if (nameList[j].FirstName == name.FirstName)
                    {
                        lookupNumber = Math.Max(0, lookupNumber - 1);
                        if (lookupNumber == 0)
                        {
                            dupeFirstNameNumLookup[name.FirstName] += 1;
                            break;
                        }
                    }
                }

                // Builds keys such as "Sam1" and "Sam2" for the second and third occurrences of
                // "Sam".
                string firstNameString = name.FirstName + (dupeFirstNameNumLookup[name.FirstName]).ToString();
                _namesDictionaryRef.Add(firstNameString, nameList[i]);
            }
        }

        private static void GenerateNameBag()
        {
            m_nameBag = new ShuffleBag<Name>();
            foreach (KeyValuePair<string, Name> pair in NameDictionary)
            {
                m_nameBag.Add(pair.Value);
            }
        }

        public static Name GetName(string _firstName)
        {
            Name name;
            // On a missing key TryGetValue leaves the default Name with both parts null, so an
            // unknown first name returns an empty Name instead of throwing.
            m_nameDictionary.TryGetValue(_firstName, out name);
            return name;
        }

        public static Name GetRandomName()
        {
            return m_nameBag.Next();
        }
    }
}
