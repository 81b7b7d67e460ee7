/*
 * A serializable record for one datalog entry: ID, title, body, author name and a read flag. Each
 * property reads and writes a named slot on the DataContainer base through its string indexer,
 * which is how DataLogController's parser can fill the same slots by name.
 */
using IOU;
using System;
using UnityEngine;
using Vexe.Runtime.Types;
using Vexe.Runtime.Extensions;

[Serializable]
public class Datalog : DataContainer
{
    public Datalog()
    {
        // Only the ID is set here. The other slots are left for a parser or caller to fill.
        ID = "NewDatalog";
    }

    public Datalog(string id, string title, string body, string userName)
    {
        ID = id;
        Title = title;
        Body = body;
        Username = userName;
    }

    [Serialize]
    public string ID
    {
        get {
            return (string)this["ID"];
         }
        set {
            this["ID"] = value;
        }
    }

    [Serialize]
    public string Title
    {
        get
        {
            return (string)this["Title"];
        }
        set
        {
            this["Title"] = value;
        }
    }

    [Serialize]
    public string Body
    {
        get
        {
            return (string)this["Body"];
        }
        set
        {
            this["Body"] = value;
        }
    }

    [Serialize]
    public string Username
    {
        get
        {
            return (string)this["Username"];
        }
        set
        {
            this["Username"] = value;
        }
    }

    [Serialize]
    public bool WasRead
    {
        get
        {
            // The flag is stored under the lowercase key "wasRead", so any code that fills slots
            // by name must use that spelling.
            return (bool)this["wasRead"];
        }
        set
        {
            this["wasRead"] = value;
        }
    }

    public override string ToString()
    {
        // For example, ID Log1 with title Arrival gives "Log1 | Arrival".
        return ID + " | " + Title;
    }
}
