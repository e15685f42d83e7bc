/*
 * Loads the game's localized text from JSON assets and serves it by enum key. Init must run first:
 * it records the language, fills a dictionary of system strings, builds a DialogueTree from each
 * conversation's card list and sorts generic NPC conversations into a shuffle bag per region. The
 * getters only read these dictionaries. For a non-English language, each asset name gets the
 * language name and an underscore as a prefix. The English asset is used when no JsonEnum member
 * carries the prefixed name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using DadQuest.src.levelgeneration;
using Dad;
using DadQuest.Data;

namespace DadQuest {
    public static class TextManager {
        #region Members
        /// <summary>
        /// Language passed to the last Init call; the load methods use it to pick translated
        /// assets.
        /// </summary>
        public static Language m_currentLanguage;
        private static Dictionary<SystemTextEnum, string> m_systemStringDictionary;
        private static Dictionary<ConversationTextEnum, DialogueTree> m_dialogueTrees;
        private static Dictionary<RegionEnum, ShuffleBag<ConversationTextEnum>> m_genericDialogue;

        #endregion

        #region Structures/Classes
        /// <summary>
        /// One entry of the system text JSON: Name must match a SystemTextEnum member, and Text is
        /// the string stored under it.
        /// </summary>
        private struct SystemString {
            public string Name;
            public string Text;

            public SystemString(string _name, string _text) {
                Name = _name;
                Text = _text;
            }
        }

        /// <summary>
        /// One card of a conversation's JSON list; its title also serves as the key of its dialogue
        /// in the tree.
        /// </summary>
        private struct Card {
            public string title;
            public string tags;
            public string body;
            public int colorID;

            public Card(string _title,
                            string _tags,
                            string _body,
                            int _colorID) {
                title = _title;
                tags = _tags;
                body = _body;
                colorID = _colorID;
            }
        }

        private class CardList {
            List<Card> m_cards;
            public CardList(JsonEnum _json) {
                Load(_json);
            }


            public void Load(JsonEnum _json) {
                m_cards = JsonConvert.DeserializeObject<List<Card>>(Assets.GetJSON(_json));
            }

            /// <summary>
            /// Copies every card into a new DialogueTree, adding each as a Dialogue keyed by its
            /// title.
            /// </summary>
            public DialogueTree CreateDialogueTree() {
                DialogueTree tree = new DialogueTree();
                int size = m_cards.Count;
                for (int i = 0; i < size; ++i) {
                    Card card = m_cards[i];
                    tree.AddDialogue(
                        card.title,
                        new Dialogue(
                            card.title,
                            card.tags,
                            card.body,
                            card.colorID
                            )
                        );
                }
                
                return tree;
            }
        }

        #endregion

        #region Methods

        public static void Init(Language _language) {    
            m_currentLanguage = _language;
            LoadSystemStringDefinitions(m_currentLanguage);
            LoadNPCDialogueStringDefinitions(m_currentLanguage);
            LoadGenericDialogue();
        }

        private static void LoadSystemStringDefinitions(Language _language) {
            m_systemStringDictionary = new Dictionary<SystemTextEnum, string>();
            // For example, a language member Lang gives the lookup name Lang_SystemTextDefines; if
            // JsonEnum has no such member, TryParse fails and the English SystemTextDefines asset
            // is loaded.
            string translation = JsonEnum.SystemTextDefines.ToString();
            if (_language != Language.English) {
                translation = _language.ToString() + "_" + translation;
            }
            JsonEnum result;
            if (!Enum.TryParse(translation, out result)) {
                result = JsonEnum.SystemTextDefines;
            }
            SystemString[] systemStrings = JsonConvert.DeserializeObject<SystemString[]>(Assets.GetJSON(result));
            for (int i = 0; i < systemStrings.Length; ++i) {
                // Enum.Parse throws if a Name has no SystemTextEnum member, and Dictionary.Add
                // throws if two entries share a name.
                m_systemStringDictionary.Add((SystemTextEnum)Enum.Parse(typeof(SystemTextEnum), systemStrings[i].Name), systemStrings[i].Text);
            }
        }

        private static void LoadNPCDialogueStringDefinitions(Language _language) {
            m_dialogueTrees = new Dictionary<ConversationTextEnum, DialogueTree>();
            // Visits every conversation by casting 0 up to ConversationText_Num minus one, so the
            // enum values must run contiguously from zero, with ConversationText_Num acting as the
            // count.
            int size = (int)ConversationTextEnum.ConversationText_Num;

            for (int i = 0; i < size; ++i) {
                ConversationTextEnum ct = (ConversationTextEnum)i;

                JsonEnum result;
                string translation = ct.ToString();
                if (_language != Language.English) {
                    translation = _language.ToString() + "_" + translation;
                }
                if (!Enum.TryParse(translation, out result)) {
                    // Falls back to the English asset of the same name; Enum.Parse throws when
                    // JsonEnum has no member named after the conversation.
                    result = (JsonEnum)Enum.Parse(typeof(JsonEnum), ct.ToString());
                }

                CardList cl = new CardList(result);
                DialogueTree dt = cl.CreateDialogueTree();
                dt.Name = ct.ToString();
                m_dialogueTrees.Add(ct, dt);
            }
        }

        public static string GetSystemString(SystemTextEnum _enum) {
            string result = null;
            // Before Init the dictionary is null and this call throws; a key missing from the
            // loaded JSON returns null.
            m_systemStringDictionary.TryGetValue(_enum, out result);
            return result;
        }

        public static DialogueTree GetDialogueTree(ConversationTextEnum _enum) {
            DialogueTree result = null;
            m_dialogueTrees.TryGetValue(_enum, out result);
            return result;
        }

        /// <summary>
        /// Returns each whole match, delimiters included. With source "a[b]c[d]", left "[" and
        /// right "]", the pattern is \[(.*?)\] and the result is ["[b]", "[d]"]. A null or empty
        /// source gives an empty array.
        /// </summary>
        public static string[] GetTextBetween(string _sourceText, string _left, string _right) {
            if (string.IsNullOrEmpty(_sourceText)) {
                return new string[0];
            }

            string regExp = "";

            for (int i = 0; i < _left.Length; ++i) {
                // Each delimiter character gets a backslash prefix so that punctuation such as [
                // or ( matches literally.
                regExp += @"\" + _left[i];
            }
            // The lazy group makes each match stop at the first right delimiter; . does not cross
            // newlines, so a match stays within one line.
            regExp += @"(.*?)";
            for (int i = 0; i < _right.Length; ++i) {
                regExp += @"\" + _right[i];
            }

            MatchCollection matches = Regex.Matches(_sourceText, regExp);
            string[] result = new string[matches.Count];

            for (int i = 0; i < result.Length; ++i) {
                result[i] = matches[i].Value;
            }

            return result;
        }

        public static List<ConversationTextEnum> GetConversationsContaining(string _substring) {
            List<ConversationTextEnum> result = new List<ConversationTextEnum>();
            int size = (int)ConversationTextEnum.ConversationText_Num;

            for (int i = 0; i < size; ++i) {
                ConversationTextEnum ct = (ConversationTextEnum)i;

                // Case-sensitive test against the enum member's name, not against the
                // conversation's text.
                if (ct.ToString().Contains(_substring)) {
                    result.Add(ct);
                }
            }
            return result;
        }

        /// <summary>
        /// Sorts the generic NPC conversations into a shuffle bag for each region
        /// </summary>
        public static void LoadGenericDialogue() {
            // Every region gets a bag up front, so GetGenericDialogue finds one even for a region
            // with no generic conversations.
            m_genericDialogue = new Dictionary<RegionEnum, ShuffleBag<ConversationTextEnum>>();
            int size = (int)RegionEnum.Region_Num;
            int totalDialogue = (int)ConversationTextEnum.ConversationText_Num;

            for (int i = 0; i < size; i++) {
                m_genericDialogue.Add((RegionEnum)i, new ShuffleBag<ConversationTextEnum>());
            }

            for (int i = 0; i < totalDialogue; ++i) {
                ConversationTextEnum ct = (ConversationTextEnum)i;
                string correctEnum = ct.ToString();
                RegionEnum currentRegion;
                if (correctEnum.Length >= "NPC_Generic".Length) {
                    if (correctEnum.Substring(0, "NPC_Generic".Length) == "NPC_Generic") {
                        // Names take the form NPC_Generic_<Region>_...; the third
                        // underscore-separated part must parse as a RegionEnum, otherwise the
                        // conversation is skipped.
                        if (Enum.TryParse<RegionEnum>(correctEnum.Split('_')[2], out currentRegion)) {
                            m_genericDialogue[currentRegion].Add(ct);
                        }
                    }
                }
            }            
        }

        public static ConversationTextEnum GetGenericDialogue(RegionEnum _region) {
            ShuffleBag<ConversationTextEnum> result;
            if (m_genericDialogue.TryGetValue(_region, out result)) {
                if (result.Count > 0) {
                    return result.Next();
                }
            }
            // ConversationText_Num is returned as a no-conversation marker when the region has no
            // bag or its bag is empty.
            return ConversationTextEnum.ConversationText_Num;
        }
        #endregion
    }
}
