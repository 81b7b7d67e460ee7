/*
 * Loads datalog entries from a text file into a dictionary keyed by ID, and delivers them on
 * request. Parse runs at Start. Each ReceiveDatalog overload first checks that DataLogGUI's reader
 * is closed, then posts an OnDatalogReceived message, which DataLogGUI and Phablet both handle.
 * GetDatalog looks an entry up directly and falls back to defaultDatalog when the ID is missing.
 */
using System;
using System.IO;
using UnityEngine;
using IOU;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    [DefineCategory("Debug")]
    [DefineCategory("Assigments")]
    [DefineCategory("DataLogs")]
    public class DataLogController : BaseBehaviour
    {
        #region
        static DataLogController _ii = null;

        /// <summary>
        /// On first use the instance is found with FindObjectOfType and cached. While none exists,
        /// this returns null and the search runs again on the next access.
        /// </summary>
        public static DataLogController ii
        {
            get
            {
                if (_ii == null)
                {
                    _ii = (DataLogController)FindObjectOfType(typeof(DataLogController));
                }

                return _ii;
            }
        }
        #endregion

        #region INSPECTOR

        [Button("Parse"), Button("Clear"), Display("Parse External File")]
        public string datalogPath;
       
        [Serializable]
        public class DatalogsDict : SerializableDictionary<string, Datalog> { }
        public DatalogsDict datalogList;

        public Datalog defaultDatalog;
        #endregion

        #region UNITY
        void Start()
        {
            Parse();
        }
        #endregion

        #region Dialogue Dispatch
        static Action du;

        #endregion

        #region DataLog Management
        [Show]
        public void ReceiveDatalog(int index)
        {
            // The request is refused in every reader state except closed, including opening and
            // closing, so a new log never lands on one already being shown.
            if (DataLogGUI.ii.state != DataLogGUI.States.closed)
            {
                Debug.LogWarning("Datalog Reader Open. Aborting");
                return;
            }

            // The index counts positions in the dictionary's key-value list, not IDs: index 0 is
            // the first pair in that list.
            Datalog log = datalogList.ToKVPList().GetValueAt(index);

            if (log != null)
            {
                Message.Post(new OnDatalogReceived(log));
            }
            else
            {
                Debug.LogError("Datalog Not found, ID: " + index);
            }
        }

        [Show]
        public void ReceiveDatalog(string ID)
        {
            if (DataLogGUI.ii.state != DataLogGUI.States.closed)
            {
                Debug.LogWarning("Datalog Reader Open. Aborting");
                return;
            }

            Datalog log = null;
            // For an unknown ID, TryGetValue leaves log null, which leads to the error branch.
            datalogList.TryGetValue(ID, out log);

            if (log != null)
            {
                Message.Post(new OnDatalogReceived(log));
            }
            else
            {
                Debug.LogError("Datalog Not found, ID: " + ID);
            }
        }

        /// <summary>
        /// The given datalog is posted as it is, without a lookup in datalogList.
        /// </summary>
        public void ReceiveDatalog(Datalog datalog)
        {
            if (DataLogGUI.ii.state != DataLogGUI.States.closed)
            {
                Debug.LogWarning("Datalog Reader Open. Aborting");
                return;
            }

            Message.Post(new OnDatalogReceived(datalog));
        }
        #endregion

        #region Internal
        void Parse()
        {
            // A null or empty path falls back to the default file, so a later Parse still loads
            // after Clear.
            if (datalogPath == null || datalogPath == string.Empty)
                datalogPath = "Assets/Resources/Datalogs.txt";

            if (!File.Exists(datalogPath))
            {
                Debug.LogError("File not Found. Aborting.");
                return;
            }

            // Emptying the dictionary first means a repeated Parse starts from an empty set of
            // IDs.
            datalogList.Clear();

            Datalog msg = null;
            // The callbacks below share msg. The header callback creates a new Datalog and stores
            // the header as its ID, parseAttribute writes each named value into that current msg,
            // and the third callback adds msg under its ID.
            Action<string, GameData> parseAttribute = (name, value) => msg[name] = value;

            PCParser
                .ParseDataFile(datalogPath,
                header => { msg = new Datalog();
                msg["ID"] = header;
                },
                () => { },
                () => datalogList.Add(msg.ID, msg),
                parseAttribute);
        }

        void Clear()
        {
            datalogPath = string.Empty;
            datalogList.Clear();
        }

        /// <summary>
        /// A missing ID logs an error and returns defaultDatalog in place of the lookup result.
        /// </summary>
        public Datalog GetDatalog(string ID)
        {
            Datalog log;
            datalogList.TryGetValue(ID, out log);
            if(log == null)
            {
                log = defaultDatalog;
                Debug.LogError("No datalog found with ID " + ID);
            }
            return log;
        }
        #endregion
    }
    /// <summary>
    /// Message payload carrying one datalog. The ReceiveDatalog overloads post it, and anything
    /// registered with Message&lt;OnDatalogReceived&gt; receives it.
    /// </summary>
    public struct OnDatalogReceived
    {
        public Datalog Datalog;

        public OnDatalogReceived(Datalog datalog)
        {
            Datalog = datalog;
        }

    }
}
