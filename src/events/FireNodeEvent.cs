/*
 * Carries a pipe-delimited tag that ProcessEvent, when the Process flag is set, splits into a
 * type, a value and an optional parameter. The type picks the action: starting a cutscene class by
 * name, opening a path toward an object found by ID, toggling tileset layers, setting a bool flag,
 * or starting an anchored conversation on the first object with a given ID. A tag with no pipe, or
 * an unrecognised type, does nothing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dad;
using DadQuest.src;
using DadQuest.src.cutscenes;
using DadQuest.src.levelgeneration;

using Microsoft.Xna.Framework;


namespace DadQuest.src.events
{
    [Serializable]
    public class FireNodeEvent : GameEvent
    {
        public string Tag;
        public bool Process;

        public FireNodeEvent(EventType _eventType, string _tag, bool _process = true) : base(_eventType)
        {
            Tag = _tag;
            Process = _process;
        }

        public override void ProcessEvent()
        {
            if (Process)
            {
                // For example "SetBool|DoorOpen|true" yields type SetBool, value DoorOpen and
                // parameter "true".
                string[] splitTag = Tag.Split('|');            // One | is a string, Two | is a int, Three | is a name

                if (splitTag.Length > 1)
                {
                    string tagType = splitTag[0];
                    string tagValue = splitTag[1];
                    // Stays empty when the tag has only two parts, which the SetBool, Talk and
                    // ToggleSceneLayer branches then see.
                    string parameter = "";
                    if (splitTag.Length > 2)
                    {
                        parameter = splitTag[2];
                    }

                    if (tagType == "Sequence")
                    {
                        // The value is appended to the cutscenes namespace, so "Sequence|Intro"
                        // looks up DadQuest.src.cutscenes.Intro. An unknown name gives null and
                        // nothing starts; the type needs a public parameterless constructor for
                        // Activator.
                        Type type = System.Type.GetType("DadQuest.src.cutscenes." + tagValue);
                        if (type != null)
                        {
                            Sequence.Start((Sequence)Activator.CreateInstance(type) );
                        }
                    }
                    if (tagType == "PathOpened" || tagType == "NewPathOpened" || tagType == "NewPath")
                    {
                        DQGameObject fNode = null;
                        // Used when no parameter is given; otherwise "PathOpened|gate1|0.5" gives
                        // a half-second delay.
                        float delay = 2;

                        if (tagValue != null)
                        {
                            fNode = DadQuest.src.levelgeneration.LevelManager.CurrentLevelScene.FindGameObjectWithID(tagValue);
                        }

                        if (!string.IsNullOrEmpty(parameter))
                        {
                            // Parsing uses the invariant culture so a dot decimal works on any
                            // locale; non-numeric text throws FormatException.
                            delay = float.Parse(parameter, System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // The whole original tag, not just the value, is passed on to the
                        // cutscene.
                        Sequence.Start(new DadQuest.src.cutscenes.NewPathOpened(Tag, fNode , delay));
                    }
                    if (tagType == "Action")
                    {
                        if (tagValue == "ToggleSceneTiles")
                        {
                            // Ignores the parameter; ToggleSceneLayer instead passes the parameter
                            // through as the layer to toggle.
                            LevelManager.CurrentLevelScene.ToggleTilesetLayersActive();
                        } 
                        else if (tagValue == "ToggleSceneLayer")
                        {
                            // Set Scene Layer Active on or off
                            LevelManager.CurrentLevelScene.ToggleTilesetLayerActive( parameter );
                        }
                    }
                    if (tagType == "SetBool")
                    {
                        // Boolean.Parse accepts "true" or "false" in any case and throws on
                        // anything else, including the empty parameter of a two-part tag.
                        // Flags.SetBool creates the flag if it is new and fires a FlagEvent.
                        Flags.SetBool(tagValue, Boolean.Parse(parameter));
                    }
                    if (tagType == "Talk")
                    {
                        //  Incoming format:  Talk|ID|ConversationTextEnum,TextSequenceType,TextSequencePriorityType,bool,float
                        //                    Talk|agent1|Intro_Level1_Welcome_1,Impromptu,StopAndGo,false,1.0
                        //                    Talk|agent3|Generic_Level1_Hiding_1,Impromptu,Additive,false,1.0           
                        List<DQGameObject> gameObjects = DadQuest.src.levelgeneration.LevelManager.CurrentLevelScene.FindGameObjectsWithID(tagValue);
                        // Only the first object with the ID is used, and a parameter without a
                        // comma starts nothing.
                        if (gameObjects != null && gameObjects.Count > 0)
                        {
                            if (parameter.Contains(','))
                            {
                                // Break up data to make the conversation
                                string[] dataSet = parameter.Split(',');    // Best for comma seperated values

                                ConversationTextEnum convEnum;
                                // A missing or unparseable field leaves each enum at its default
                                // value, and canMove at false.
                                ConversationTextEnum.TryParse(dataSet.Length > 0 ? dataSet[0] : "", out convEnum);
                                TextSequenceType seqType;
                                TextSequenceType.TryParse(dataSet.Length > 1 ? dataSet[1] : "", out seqType);
                                TextSequencePriorityType priorityType;
                                TextSequencePriorityType.TryParse(dataSet.Length > 2 ? dataSet[2] : "", out priorityType);
                                bool canMove;
                                bool.TryParse(dataSet.Length > 3 ? dataSet[3] : "", out canMove);

                                float newTime;
                                if (dataSet.Length > 4 )
                                {
                                    newTime = float.Parse(dataSet[4], System.Globalization.CultureInfo.InvariantCulture);
                                }

                                // The conversation is anchored to the first matched object with a
                                // zero offset.
                                Sequence.Start(new AnchoredTextSequence(new DadQuest.src.components.ConversationInfo(convEnum, 
                                                                                                                seqType, 
                                                                                                                priorityType, 
                                                                                                                canMove), 
                                                                                                                gameObjects[0], 
                                                                                                                new Vector2(0),
                                                                                                                true)
                                                                                                                         );
                            }
                        }
                    }


                } // End of Length
            } // End of IF

        } // End of Method



    } // End of Class
} // End of NameSpace
