/*
 * Loads private messages from a text data file into a map of per-user containers, and posts an
 * event when one is delivered. Parse runs at Start and reads the file through PCParser. It passes
 * four callbacks: one starts a new PrivateMessage from a header, one is empty, one stores the
 * current message under its Name, and one sets an attribute on it. ReceivePM looks up the user's
 * container and the message key, removes that entry and posts OnPMReceived, which the notification
 * GUI and the inbox populator listen for. Both overloads refuse to post while the notification GUI
 * is not closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IOU;
using VELRALIX.Collections;
using UnityEngine;
using Vexe.Runtime.Types;
using Vexe.Runtime.Helpers;
using Vexe.Runtime.Extensions;

/// <summary>
/// Event payload: the sender, the message's key and its text.
/// </summary>
public struct OnPMReceived
{
    public readonly string Username;
    public readonly string PM;
    public readonly string PMKey;
	public OnPMReceived(string username, string pmKey, string pm)
	{
		this.PM = pm;
        this.Username = username;
        this.PMKey = pmKey;
	}
}

[System.Serializable]
public class PrivateMessage : DataContainer
{
	/// <summary>
	/// Read the "Name", "Username" and "Body" attributes through GameData's string conversion; a
	/// missing or non-text attribute gives null or an error from the lookup.
	/// </summary>
	public string Name          { get { return (string)this["Name"]; } set { this["Name"]          = value; } }
    public string username      { get { return (string)this["Username"];                                 } }
    public string body          { get { return (string)this["Body"]; }                                   }

    public override string ToString() { return Name; }
}

namespace VELRALIX
{
    [System.Serializable]
    public class PrivateMessagesController : BaseBehaviour
    {
        [System.Serializable]
        public class PrivateMessagesDic : SerializableDictionary<string, PrivateMessage> { }

        // Singleton and use instance methods
        private static PrivateMessagesController _ii = null;
        public static PrivateMessagesController ii
        {
            get
            {
                if (_ii == null) { _ii = (PrivateMessagesController)FindObjectOfType(typeof(PrivateMessagesController)); }
                return _ii;
            }
        }
        [Button("Clear"), Button("Parse"), Display("Parse External File")] public string messagesPath;
        public PrivateMessagesDic privateMessages;

        void Start()
        {
            Parse();
        }

        void Parse()
		{
			 if(messagesPath == null || messagesPath== string.Empty)
            {
                // A relative path, resolved against the process's working directory.
                messagesPath = "Assets/Resources/Messages.txt";
            }
            if (!File.Exists(messagesPath))
            {
                Debug.LogError("File not Found. Aborting.");
                return;
            }

            // Clearing happens only after the file is found, so a missing file keeps the messages
            // loaded earlier.
            privateMessages.Clear();
            
            PrivateMessage msg = null;
			// The lambda captures the variable msg, so each attribute lands on whichever message
			// the header callback created most recently.
			Action<string, GameData> OnLineReadAction = (name, value) => { msg[name] = value; };

            PCParser.ParseDataFile(messagesPath,
			(header) => 
                {
                    msg = new PrivateMessage();
                    msg["Name"] = header;
                },
					() => {},
				() => 
				{
											// Adding a placeholder and then assigning means a
											// later block with the same Name replaces an earlier
											// one.
											if (!privateMessages.ContainsKey((string)msg["Name"]))
				{
					privateMessages.Add((string)msg["Name"], new PrivateMessage());
				}
				privateMessages[(string)msg["Name"]] = msg; 
				}, OnLineReadAction);


        }

        [Show]
        public void testPM(string key, string baseAttribute, int startingIndex)
        {
           // Prints the numbered attributes: ("alice", "Msg", 1) prints Msg1, Msg2 and so on until
           // the first gap.
           List<GameData> pm = privateMessages[key].Enumerate(baseAttribute, startingIndex);
            foreach(var i in pm)
            {
                print(i);
            }
        }
        void Clear()
        {
            // Emptying the path makes the next Parse fall back to the default file.
            messagesPath = string.Empty;
            privateMessages.Clear();
        }
		public void ReceivePM(string Username, string PM_Key)
        {
			// When refused, the message stays in the store, so it can be delivered later.
			if(PrivateMessagesGUI.ii.state != PrivateMessagesGUI.States.closed)
            {
                Debug.LogWarning("PM notification open. Aborting");
                return;
            }
            
			if(!privateMessages.ContainsKey(Username))
			{
				Debug.LogWarning("No User " + Username);
				return;
			}
			if(!privateMessages[Username].ContainsKey(PM_Key))
			{
				Debug.LogWarning("No Message with that Identifier:  " + PM_Key);
				return;
			}

			// The user's container is keyed by the block Name, and the message is read as its
			// text.
			string pm = (string)privateMessages[Username][PM_Key];
			// Removed before posting, so each key is delivered at most once.
			privateMessages[Username].Remove(PM_Key);
			Message.Post(new OnPMReceived(Username, PM_Key, pm));
        }
		public void ReceivePM(string Username, string PM_Key, string PM)
		{
			if(PrivateMessagesGUI.ii.state != PrivateMessagesGUI.States.closed)
			{
				Debug.LogWarning("PM notification open. Aborting");
				return;
			}
			// This overload posts caller-supplied text and does not touch the stored messages.
			Message.Post(new OnPMReceived(Username, PM_Key, PM));
		}

	}
}
