/*
 * Walks a DialogueTree one node at a time, holding the current node, the title of the node to go
 * to, and a list of the nodes passed through. Next moves forward along a queued player choice or
 * along the current node's own [[...]] link, then EvaluateNext handles nodes whose first tag is
 * "Evaluate" (branching on flag and inventory checks) or "Action" (changing flags, inventory,
 * camera, scene, music or firing events). It recurses through such nodes until it reaches a node
 * that is neither, or an Action node with no link. MakeDecision has to come before Next for a
 * choice to be followed, and IsAtEnd turns true once the title to go to is null.
 */
using DadQuest.src;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.scenes;
using Dad;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DadQuest
{
    /// <summary>
    /// Tags use the form "Kind|arg1|arg2"; EvaluateTag and HandleAction trim each part before
    /// comparing it.
    /// </summary>
    public class DialogueReader
    {
        /// <summary>
        /// Source of every node; each one is looked up by title through GetDialogue.
        /// </summary>
        private DialogueTree m_dialogueTreeRef;

        /// <summary>
        /// Replaced by TryGetNext each time GoTo gets a non-null title while no decision is
        /// pending.
        /// </summary>
        private Dialogue m_currentDialogue;     //set these to new dialogue when new dialogue is triggered
        public Dialogue CurrentDialogue { get { return m_currentDialogue; } }

        /// <summary>
        /// Holds the title GoTo last received, starting at the tree's first key; null marks the end
        /// of the conversation.
        /// </summary>
        private string m_nextDialogueTitle;

        /// <summary>
        /// While set, TryGetNext returns null and leaves the current node alone; MakeDecision
        /// clears it.
        /// </summary>
        private bool m_waitingForDecision;
        /// <summary>
        /// Set by MakeDecision and used up by the next call to Next.
        /// </summary>
        private Choice m_queuedChoice;

        /// <summary>
        /// EvaluateNext appends every node it processes, including Evaluate and Action nodes that
        /// are never shown, so a node can appear more than once if the walk returns to it.
        /// </summary>
        private List<Dialogue> m_conversationList;
        public List<Dialogue> CurrentConversationProgress
        {
            get { return m_conversationList; }
        }

        /// <summary>
        /// Stays set until another Give action replaces it.
        /// </summary>
        private ItemData m_givenItem;
        public ItemData GivenItem
        {
            get { return m_givenItem; }
        }

        /// <summary>
        /// The tree needs at least one key, or indexing DialogueKeys[0] throws. The start node is
        /// added to the progress list here, but its tags are not run through EvaluateNext.
        /// </summary>
        public DialogueReader(DialogueTree _dialogueTreeRef)
        {
            m_dialogueTreeRef = _dialogueTreeRef;
            m_nextDialogueTitle = m_dialogueTreeRef.DialogueKeys[0];
            m_currentDialogue = m_dialogueTreeRef.GetDialogue(m_nextDialogueTitle);

            m_conversationList = new List<Dialogue>();
            m_conversationList.Add(m_currentDialogue);
        }

        /// <summary>
        /// Becomes true after GoTo(null): when the current node had no link and no choice was
        /// queued, or when an Action node had no link.
        /// </summary>
        public bool IsAtEnd
        {
            get
            {
                return m_nextDialogueTitle == null;
            }
        }

        /// <summary>
        /// Falls back to an empty list when no node is loaded.
        /// </summary>
        public ChoiceList TryGetChoices()
        {
            if (m_currentDialogue != null)
                return m_currentDialogue.GetChoices();

            return new ChoiceList();
        }

        /// <summary>
        /// Reloads the node named by m_nextDialogueTitle rather than taking a new title, so it must
        /// be called after that field is set, as GoTo does.
        /// </summary>
        public Dialogue TryGetNext()
        {
            var nextDialogue = m_dialogueTreeRef.GetDialogue(m_nextDialogueTitle);
            
            if (!m_waitingForDecision)
            {
                m_currentDialogue = nextDialogue;
                return m_currentDialogue;
            }

            return null;
        }

        /// <summary>
        /// With a queued choice whose title is "B", B becomes current, the queue is cleared, and B
        /// is evaluated. Without one, a current node with body "Hi [[B]]" yields "B" from
        /// NextDialogueTitle. If the current node holds choices, NextDialogueTitle returns null, so
        /// GoTo(null) ends the conversation; that is why MakeDecision has to be called first.
        /// </summary>
        public void Next()
        {
            if (m_queuedChoice != null)
            {
                GoTo(m_queuedChoice.NextDialogueTitle);
                // Cleared so the following Next goes back to following node links.
                m_queuedChoice = null;
            }
            else
            {
                // Refreshes m_currentDialogue from the stored title before its link is read.
                TryGetNext();
                if (m_currentDialogue != null)
                {
                    GoTo(m_currentDialogue.NextDialogueTitle());
                }
            }

            if (m_currentDialogue != null)
            {
                EvaluateNext();
            }
        }

        /// <summary>
        /// Returns the condition result for an Evaluate node, true for an Action node, and false
        /// otherwise. Example: tags "Evaluate,BoolCheck|HasKey,IntCheckGreaterThan|Coins|5" and
        /// body "[[Open]] [[Locked]]": with HasKey true and Coins 7 it goes to "Open"; with Coins 3
        /// it goes to "Locked". An Evaluate body needs at least two links, or the indexing below
        /// throws.
        /// </summary>
        public bool EvaluateNext()
        {
            // Recorded before branching, so nodes that only route or act also show up in the
            // progress list.
            m_conversationList.Add(m_currentDialogue); //let's start tracking, but don't care till end

            string[] tags = m_currentDialogue.GetTags();
            if (tags.Length > 0)
            {
                if (tags[0] == "Evaluate")
                {
                    //go through all of conditional tags.  if all conditions good, go to first piece of text in [[]], else go to second piece of text in [[]]

                    //get information, if it exists, in body
                    string[] informationStrings = TextManager.GetTextBetween(m_currentDialogue.Body, "[[", "]]");
                    // Any leftover bracket characters are stripped from the target titles.
                    string trueString = informationStrings[0].Replace("[", "").Replace("]", "");
                    string falseString = informationStrings[1].Replace("[", "").Replace("]", "");

                    bool evalResult = true;
                    // Index 0 is the "Evaluate" marker itself, so conditions start at 1; they are
                    // combined with AND and checking stops at the first false one.
                    for (int i = 1; i < tags.Length; i++)
                    {
                        bool tagEvalResult = EvaluateTag(tags[i]);
                        if (!tagEvalResult)
                        {
                            evalResult = false;
                            break;
                        }
                    }

                    // GoTo loads the target as the current node before the recursive call reads
                    // its tags.
                    if (evalResult)
                        GoTo(trueString);
                    else
                        GoTo(falseString);

                    // The value returned is this node's result only; results from nested Evaluate
                    // nodes are discarded.
                    EvaluateNext();
                    return evalResult;
                }
                else if (tags[0] == "Action")
                {
                    // The link is optional on Action nodes.
                    string[] informationStrings = TextManager.GetTextBetween(m_currentDialogue.Body, "[[", "]]");
                    string nextString = null;
                    if(informationStrings.Length > 0)
                        nextString = informationStrings[0].Replace("[", "").Replace("]", "");


                    // Actions run in tag order before the move, so flags set here are already
                    // visible to an Evaluate node that follows.
                    for (int i = 1; i < tags.Length; i++)
                    {
                        HandleAction(tags[i]);
                    }

                    // With no link, nextString is null, so GoTo records the end of the
                    // conversation and this Action node stays current.
                    GoTo(nextString);
                    if (informationStrings.Length > 0)
                        EvaluateNext();

                    return true;
                }
            }

            // Plain nodes and unrecognised first tags are left for the caller to display.
            return false;
        }

        /// <summary>
        /// The flag part (index 1) must exist. Its name is tried first as a FlagType member and
        /// otherwise used as a string key. Int checks parse the third part with Int32.Parse, which
        /// throws when it is missing or not a number. Example: "IntCheckLessThan|Coins|10" with
        /// Coins at 4 gives 4 &lt; 10, so true.
        /// </summary>
        private bool EvaluateTag(string _tag)
        {
            string[] tagStrings = _tag.Split('|');
            string evalString = tagStrings[0];
            string flagString = tagStrings[1];
            // Null when the tag has only two parts; StringEquals then compares the flag against
            // null.
            string comparisonString = tagStrings.Length > 2 ? tagStrings[2] : null; //for string equals and maybe more

            evalString = evalString.Trim();
            flagString = flagString.Trim();
            if(comparisonString != null)
                comparisonString = comparisonString.Trim();

            Console.WriteLine(evalString);
            // BoolCheck and BoolCheckTrue give the same result.
            if (evalString == "BoolCheck")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return Flags.GetBool(flag);
                
                return Flags.GetBool(flagString);
            }
            else if (evalString == "BoolCheckTrue")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return Flags.GetBool(flag);
                
                return Flags.GetBool(flagString);
            }
            else if (evalString == "BoolCheckFalse")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return !Flags.GetBool(flag);
                
                return !Flags.GetBool(flagString);
            }
            else if (evalString == "IntCheck" || evalString == "IntCheckEqualTo")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return Flags.GetInt(flag) == Int32.Parse(comparisonString);
                
                return Flags.GetInt(flagString) == Int32.Parse(comparisonString);
            }
            else if (evalString == "IntCheckGreaterThan")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return Flags.GetInt(flag) > Int32.Parse(comparisonString);
                
                return Flags.GetInt(flagString) > Int32.Parse(comparisonString);
            }
            else if (evalString == "IntCheckLessThan")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return Flags.GetInt(flag) < Int32.Parse(comparisonString);
                
                return Flags.GetInt(flagString) < Int32.Parse(comparisonString);
            }
            else if (evalString == "StringEquals")
            {
                //try if it's an enum, otherwise it's just a string and we already have our return value
                if (Enum.TryParse(flagString, out FlagType flag))
                    return Flags.GetString(flag) == comparisonString;
                
                return Flags.GetString(flagString) == comparisonString;
            }
            else if (evalString == "ItemCheck" || evalString == "HeirloomCheck" || evalString == "ToyCheck")
            {
                //have item
                if (Enum.TryParse(flagString, out HeirloomEnum heirEnum) && Inventory.HasHeirloom(heirEnum) != null) //HasItem
                    return true;
                else if (Enum.TryParse(flagString, out ToyEnum toyEnum) && Inventory.HasToy(toyEnum) != null)
                    return true;
            }
            else if (evalString == "ItemCheckEquipped" || evalString == "HeirloomCheckEquipped" || evalString == "ToyCheckEquipped")
            {
                //have item equipped
                if (Enum.TryParse(flagString, out HeirloomEnum heirEnum) && Inventory.HasHeirloomEquipped(heirEnum)) //HasItem
                    return true;
                else if (Enum.TryParse(flagString, out ToyEnum toyEnum) && Inventory.HasToyEquipped(toyEnum) != null)
                    return true;
            }
            else if(evalString == "ToyCheckInBag")
            {
                //have toy in bag
                if (Enum.TryParse(flagString, out ToyEnum toyEnum))
                {
                    // Walks every bag slot and skips empty ones; unlike ToyCheck, this looks only
                    // at the bag and not at HasToy.
                    for(int i = 0; i < Inventory.MyToyBag.Length; i++)
                    {
                        var bagData = Inventory.MyToyBag[i];
                        if(bagData != null && bagData.ToyType == toyEnum)
                            return true;
                    }
                }
            }
            else if(evalString == "BadgeCheck")
            {
                //have badge
                if (Enum.TryParse(flagString, out BadgeEnum badgeEnum) && Inventory.HasBadge(badgeEnum) != null)
                    return true;
            }

            // Reached by unknown check names and by item or badge checks that found nothing.
            return false;
        }

        /// <summary>
        /// Missing parts become null, and unknown action names do nothing. Give actions only build
        /// the item data and store it in GivenItem. Badges and heirlooms are skipped when already
        /// owned, while toys are created regardless. Take actions use the delayed removal calls.
        /// </summary>
        private void HandleAction(string _tag)
        {
            string[] tagStrings = _tag.Split('|');
            string actionString = tagStrings[0];
            string flagString = tagStrings.Length > 1 ? tagStrings[1] : null;
            string setValueString = tagStrings.Length > 2 ? tagStrings[2] : null;   //string, maybe other types

            actionString = actionString.Trim();
            if (flagString != null)
                flagString = flagString.Trim();
            if (setValueString != null)
                setValueString = setValueString.Trim();


            if(actionString == "FireListenNodeEvent")
            {
                EventManager.FireEvent(new ListenNodeEvent(EventType.ListenNodeEvent, flagString));
            }
            else if(actionString == "FireFireNodeEvent")
            {
                EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, flagString, true));
            }
            else if (actionString == "SetBoolTrue")
            {
                Flags.SetBool(flagString, true);
                Console.WriteLine(flagString);
            }
            else if (actionString == "SetBoolFalse")
            {
                Flags.SetBool(flagString, false);
            }
            else if (actionString == "SetString")
            {
                Flags.SetString(flagString, setValueString);
            }
            else if (actionString == "SetInt")
            {
                // AddInt example: Coins at 3 with "AddInt|Coins|2" stores 5. Both actions use the
                // flag name only as a string key and never try FlagType.
                Flags.SetInt(flagString, Int32.Parse(setValueString));
            }
            else if (actionString == "AddInt")
            {
                Flags.SetInt(flagString, Flags.GetInt(flagString) + Int32.Parse(setValueString));
            }
            else if (actionString == "GiveBadge")
            {
                // Only created when the player does not already own this badge.
                if (Enum.TryParse(flagString, out BadgeEnum badge) && Inventory.HasBadge(badge) == null)
                {
                    var item = Inventory.CreateBadgeInfo(badge);
                    m_givenItem = item;
                }
            }
            else if (actionString == "GiveHeirloom")
            {
                if (Enum.TryParse(flagString, out HeirloomEnum heirloom) && Inventory.HasHeirloom(heirloom) == null)
                {
                    var item = Inventory.CreateHeirloomInfo(heirloom);
                    m_givenItem = item;
                }
            }
            else if (actionString == "TakeHeirloom")
            {
                if (Enum.TryParse(flagString, out HeirloomEnum heirloom))
                {
                    var data = Inventory.HasHeirloom(heirloom);
                    if (data != null)
                        Inventory.RemoveHeirloomDelayed(data);
                }
            }
            else if (actionString == "GiveToy")
            {
                // No ownership check here, so a duplicate toy can be created.
                if (Enum.TryParse(flagString, out ToyEnum toy))
                {
                    var item = Inventory.CreateToyInfo(toy);
                    m_givenItem = item;
                }
            }
            else if (actionString == "TakeToy")
            {
                if (Enum.TryParse(flagString, out ToyEnum toy))
                {
                    var data = Inventory.HasToy(toy);
                    if(data != null)
                        Inventory.RemoveToyDelayed(data);
                }
            }
            else if(actionString == "GameOver")
            {
                SceneManager.GotoSceneTransition(new GameOverJokeScene(), TransitionEffect.FadeToBlack, 1f, false);
            }
            else if(actionString == "Animate")
            {
                // Format is "Animate|effect|side". Enum.Parse throws on an unknown name, unlike
                // the TryParse used by most other actions.
                var portraitEffect = (PortraitEffect)Enum.Parse(typeof(PortraitEffect), flagString);
                EventManager.FireEvent(new ConversationPortraitEvent((PortraitSide)Enum.Parse(typeof(PortraitSide), setValueString), portraitEffect));
            }
            else if(actionString == "ChangeActiveSpeaker")
            {
                // With no argument, a null side is sent in the event.
                PortraitSide? side = null;
                if (flagString != null)
                    side = (PortraitSide)Enum.Parse(typeof(PortraitSide), flagString);

                EventManager.FireEvent(new ChangeActiveSpeakerEvent(side));
            }
            else if(actionString == "GotoRegionTag")
            {
                // The second part is passed through as the tag within the region.
                if(Enum.TryParse(flagString, out RegionEnum region))
                    LevelManager.GotoLevelRegionTransitionWithTag(region, setValueString, TransitionEffect.FadeToBlack, 1f, true);
            }
            else if(actionString == "ChangeCameraTarget")
            {
                // "Player" replaces the ID search with the scene's player. The camera follows the
                // first match, at the speed given in the second part or at the player's
                // CameraFollowSpeed stat.
                var gameObjects = LevelManager.CurrentLevelScene.FindGameObjectsWithID(flagString);
                if (flagString == "Player")
                {
                    gameObjects = new List<DQGameObject>();
                    gameObjects.Add(LevelManager.CurrentLevelScene.Player);
                }
                if (gameObjects != null && gameObjects.Count > 0)
                {
                    var targ = LevelManager.CurrentLevelScene.CameraControl.Target;
                    targ.FollowTarget = gameObjects[0];

                    //cast to float
                    if (setValueString != null)
                        targ.FollowSpeed = float.Parse(setValueString, CultureInfo.InvariantCulture.NumberFormat);
                    else
                        targ.FollowSpeed = LevelManager.CurrentLevelScene.Player.Stats.CameraFollowSpeed;

                }
            }
            else if(actionString == "ShakeCamera")
            {
                // Format is "ShakeCamera|magnitude|duration"; the duration fills both components
                // of the vector, and both values are parsed in the invariant culture.
                float magnitude = float.Parse(flagString, CultureInfo.InvariantCulture.NumberFormat);
                float duration = float.Parse(setValueString, CultureInfo.InvariantCulture.NumberFormat);
                LevelManager.CurrentLevelScene.CameraControl.FireShake(new CameraShake(magnitude, Vector2.One * duration));
            }
            else if(actionString == "PlayerGotoState")
            {
                var player = LevelManager.CurrentLevelScene.Player;
            }
            else if(actionString == "Sequence")
            {
                // used to be able to trigger listen nodes for things like opening/closing the door with light flick off/on
                EventManager.FireEvent(new FireNodeEvent(EventType.FireNodeEvent, flagString, true));
            }
            else if(actionString == "SetSceneMusicVolume")
            {
                // Parsed in the invariant culture, so "0.5" reads the same in every locale.
                float volume = float.Parse(flagString, CultureInfo.InvariantCulture.NumberFormat);
                Audio.MainMusic.Volume = volume;
            }

        }

        
        /// <summary>
        /// A null title only records the end; a non-null title loads that node at once through
        /// TryGetNext.
        /// </summary>
        public void GoTo(string _dialogueTitle)
        {
            m_nextDialogueTitle = _dialogueTitle;
            if (_dialogueTitle != null)
                TryGetNext();
        }

        /// <summary>
        /// Does not move the conversation by itself; the choice takes effect on the next call to
        /// Next.
        /// </summary>
        public void MakeDecision(Choice _decision) //like for a tag like what level we want silly dad to select, this would be called
        {
            m_queuedChoice = _decision;
            m_waitingForDecision = false;
        }
    }
}
