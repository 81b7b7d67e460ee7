/*
 * Keeps a dictionary of quests, each holding property values, the conditions to meet and the
 * conditions met so far. Parse fills it from a text file through QuestParser callbacks.
 * UpdateQuest then records a property and marks a matching condition fulfilled when its value is
 * true. It completes the quest once as many conditions are fulfilled as exist.
 */
using System.Linq;
using UnityEngine;
using System.IO;
using IOU;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using System;

namespace VELRALIX
{
    public class QuestManager : BaseBehaviour
    {
      
        private static QuestManager _ii = null;
        public static QuestManager ii
        {
            get
            {
                // Found lazily and cached; without an instance, the search repeats on each access.
                if (_ii == null) _ii = (QuestManager)FindObjectOfType(typeof(QuestManager));
                return _ii;
            }
        }

        [Serializable]
        public class QuestDict : SerializableDictionary<string, Quest> { };

        [Display("Parse External File"),
         Button("Clear"), Button("Parse")]
        public string questsPath;
        public QuestDict questList;

        public void UpdateQuest(string quest, string property, string data)
        {
            questList[quest].Properties[property] = data;
            
            // The value is written before the check, which reads it back from Properties; a
            // property that is not a condition never counts.
            if(checkCondition(quest, property, data)) {
                print("Fullfiled!!!");
                questList[quest].FullfilledConditions[property] = true;
            }
            
            if(isQuestCompleted(quest)) {

                OnCompletedQuest(quest);
            }

        }



        #region Helper functions
        bool checkCondition(string quest, string property, string data) 
        {
            if(!questList.ContainsKey(quest))                          return false;
            if(!questList[quest].Conditions.ContainsKey(property))     return false;
            // The stored value is copied into Conditions and cast to bool; a true result is what
            // marks the condition fulfilled.
            GameData value = questList[quest].Properties[property];
            questList[quest].Conditions[property] = value;
            if((bool)value)          return true;
            return false;

        }

        bool isQuestCompleted(string quest) {
            // Example: with conditions A and B, completion comes once both are marked, since 2
            // equals 2. Entries are only set to true, so a met condition stays counted, and a
            // quest with no conditions completes on its first update.
            if(questList[quest].FullfilledConditions.Count == questList[quest].Conditions.Count) {
                return true;
            }
            return false;
        }

        void OnCompletedQuest(string quest) {
            questList[quest].State = "Completed";
        }

        #endregion

        #region Parsing Quest Data Events
        void Parse()
        {
            // A null or empty path falls back to the Resources quest file, so after Clear a plain
            // Parse reads that default.
            if (questsPath == null || questsPath == string.Empty)
                questsPath = "Assets/Resources/Quests.txt";

            if (!File.Exists(questsPath))
            {
                Debug.LogError("File not Found. Aborting.");
                return;
            }
            questList.Clear();

            Quest quest        = null;
            string currentSubheader = "Properties";
            string _header = "Empty...";

            Action<string, GameData> whenKeyValueFound =
                (name, value) =>
                {
                    // Only a subheader named exactly Conditions routes values to Conditions; any
                    // other name goes to Properties. The current subheader carries over into the
                    // next quest until a new subheader line appears.
                    if(currentSubheader == "Conditions") {
                        quest.Conditions[name] = value;
                    } else {
                        quest.Properties[name] = value;
                    }
                    
                };

            QuestParser.ParseDataFile(questsPath,

                onHeader: (header) => //On Header
                {
                    quest = new Quest(header);
                    _header = header;
                },

                onSubHeader: (subHeader) => //On SubHeader
                {
                    currentSubheader = subHeader;
                    // Initialize only sets the container labels, which the named constructor
                    // leaves unset.
                    quest.Initialize();
                },

                onSubPropertyEnter: (subHeaderType) => {},//On Between SubHeaders

                onSubPropertyExit: () =>  {}, //On After Found



                onQuestEnd: () =>
                {
                    // Each quest is added at its closing brace, and Add throws if that name is
                    // already in the list.
                    questList.Add(_header, quest);
                },

                setPropertyValue: whenKeyValueFound
            );
        }

        void Clear()
        {
            questsPath = string.Empty;
            questList.Clear();
        }
        #endregion

        public Quest GetQuest(string quest) {
            if(!questList.ContainsKey(quest)){
                Debug.LogError("Quest " + quest + " not found");
                return null;
            }
            return questList[quest];
        
        }
        
    }

    [Serializable]
    public class Quest
    {
        public string Name;

        [Show]
        public DataContainer Properties;

        [Show]
        public DataContainer Conditions;
        
        [Show]
        public DataContainer FullfilledConditions;
        public Quest(string _name)
        {
            Name = _name;
            Properties = new DataContainer();
            Conditions = new DataContainer();
            FullfilledConditions = new DataContainer();
        }
        /// <summary>
        /// The parameterless constructor also labels the containers; the named one relies on
        /// Initialize for that.
        /// </summary>
        public Quest()
        {
            Name = "New Quest";
            Properties = new DataContainer();
            Conditions = new DataContainer();
            FullfilledConditions = new DataContainer();

            Properties.label = "Properties";
            Conditions.label = "Conditions";
            FullfilledConditions.label = "Fullfilled";
        }

        /// <summary>
        /// State lives inside Properties under the key State, so it sits alongside the parsed
        /// values and UpdateQuest could set it by name.
        /// </summary>
        public string State
        {
            get { return (string)Properties["State"]; }
            set { Properties["State"] = value; }
        }


        public override string ToString()
        {
            return Name;
        }

        public void Initialize() {
            
            Properties.label = "Properties";
            Conditions.label = "Conditions";
            FullfilledConditions.label = "Fullfileld";
        }

        public void Start()
        {
            State = "Started";
            Debug.Log("Quest " + Name + " Started");
        }

        public void End()
        {
            State = "Completed";
            Debug.Log("Quest " + Name + " Completed");
        }
    }

    public static class Quests
    {
        public static Quest GetQuest(string quest)
        {
            // Null when no QuestManager exists in the scene; otherwise this uses the manager's own
            // lookup, which logs and returns null for an unknown name.
            if(QuestManager.ii == null)
                return null;
            return QuestManager.ii.GetQuest(quest);
        }   
    }
}
