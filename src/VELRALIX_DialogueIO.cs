/*
 * Loads a dialogue graph from JSON and tracks a walk through it. Load deserializes a list of nodes
 * and indexes them by id and by name. Begin and NextNode move ActiveNode along the next links
 * until a node with no next sets Status to Finished. Each move looks up the speaker from the
 * node's actor key in the DialoggerActors of VELRALIX_Defaults, and keeps the current actor when
 * the key is blank. Execute is a separate recursive walk that reports nodes to an IClient and
 * follows set and branch nodes through the client's variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class VELRALIX_DialogueIO
{
    public enum DialogStatus
    {
        Stopped,
        Paused,
        Running,
        Finished,
        Set
    }

    public interface IClient
    {
        void Visit(VELRALIX_DialogueIO.Node node);
        void Text(VELRALIX_DialogueIO.Node node, int level);
        void Choice(VELRALIX_DialogueIO.Node node, IEnumerable<VELRALIX_DialogueIO.Node> choices);
        void Set(string key, string value);
        string Get(string key);
    }

    public class Node
    {
        public enum Type
        {
            Node,
            Text,
            Choice,
            Branch,
            Set
        }

        public string next;

        public List<string> choices;

        public Dictionary<string, string> branches;

        // Node identifier
        public string id;

        public string name;
        // Set node
        public string variable;
        public string value;
        public string actor;
        public string title;
        public Type type;
    }

    /// <summary>
    /// Status is Stopped, the enum's zero value, until Begin sets it to Running.
    /// </summary>
    public DialogStatus Status;

    //Temporary Defaults
    VELRALIX.Actor defaultActor = VELRALIX_Player.ii;

    // Current actor holder
    VELRALIX.Actor currentActor = VELRALIX_Player.ii;

    // Node holder. The dialog is built from a dynamic map
    Dictionary<string, Node> nodes = new Dictionary<string, Node>();

    Dictionary<string, Node> nodesByName = new Dictionary<string, Node>();

    public Node ActiveNode { get; set; }
    public VELRALIX.Actor ActiveActor
    {
        get
        {
            return currentActor;
        }

        set
        {
            currentActor = value;
        }
    }


    public IEnumerable<Node> Load(string data)
    {
        var nodes = JsonConvert.DeserializeObject<List<Node>>(data);

        foreach (var node in nodes)
        {
            // A later node with the same id or name overwrites the earlier one in the lookups,
            // while the returned list keeps every node.
            this.nodes[node.id] = node;

            if (node.name != null)
            {
                nodesByName[node.name] = node;
            }
        }

        //Start First actor here
        currentActor = GetNodeActor(nodes.FirstOrDefault());

        return nodes;
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public Node this[string id]
    {
        get
        {
            Node node;
            nodes.TryGetValue(id, out node);
            return node;
        }
    }

    public Node GetById(string id)
    {
        Node node;
        nodes.TryGetValue(id, out node);
        return node;
    }

    public Node GetByName(string name)
    {
        Node node;
        nodesByName.TryGetValue(name, out node);
        return node;
    }

    public IEnumerable<Node> Nodes
    {
        get { return nodes.Values;  }
    }

    /// <summary>
    /// A null node starts the walk at the first node that the id map yields.
    /// </summary>
    public void Begin(Node node)
    {
        if (node != null)
        {
            ActiveNode = node;
        }
        else
        {
            ActiveNode = Nodes.FirstOrDefault();
        }

        Status = DialogStatus.Running;

        currentActor = GetNodeActor(ActiveNode);
    }

    public void NextNode(Node node)
    {
        if(node.next == null)
        {
            Status = DialogStatus.Finished;
        }
        else
        {
            ActiveNode = this[node.next];
            currentActor = GetNodeActor(ActiveNode);
        }
    }

    /// <summary>
    /// textLevel counts the text nodes passed along one walk. Starting at 1, the first text node is
    /// reported with 1 and the next one with 2. Each step recurses into the next node.
    /// </summary>
    public void Execute(Node node, IClient client, int textLevel = 1)
    {
        client.Visit(node);
        string resultId = null;

        switch (node.type)
        {
            case Node.Type.Node:
                if (node.choices != null && node.choices.Count > 0)
                {
                    client.Choice(node, node.choices.Select(x => this[x]));
                }
                resultId = node.next;
                break;
            case Node.Type.Text:
                client.Text(node, textLevel);
                if (node.choices != null && node.choices.Count > 0)
                {
                    client.Choice(node, node.choices.Select(x => this[x]));
                }
                resultId = node.next;
                ++textLevel;
                break;
            case Node.Type.Set:
                client.Set(node.variable, node.value);
                resultId = node.next;
                break;
            case Node.Type.Branch:
                var value = client.Get(node.variable);
                // A missing variable or an unmatched value falls back to the "_default" branch.
                // When that branch is also missing, resultId stays null and the walk ends.
                if (value == null || node.branches.TryGetValue(value, out resultId) == false)
                {
                    node.branches.TryGetValue("_default", out resultId);
                }
                break;
        }

        // An id that names no loaded node ends the walk.
        if (resultId != null && this[resultId] != null)
        {
            this.Execute(this[resultId], client, textLevel);
        }
    }

    bool IsLastNode(Node node)
    {
        if(node.next == null)
        {
            return true;
        }
        return false;
    }
    public VELRALIX.Actor GetNodeActor(Node node)
    {
        // No node, or a null or empty actor, keeps whoever is speaking now.
        if (node == null)
        {
            return currentActor;
        }

        if(node.actor != null && node.actor != string.Empty)
        {
            return FindActorByString(node);
        }
        else
        {
            Debug.LogWarning("No Actor defined in the dialog. Using current one.");
            return currentActor;
        } 
    }
    /// <summary>
    /// Both paths also update currentActor. A key that is not in DialoggerActors therefore switches
    /// the speaker to the default actor instead of keeping the current one.
    /// </summary>
    VELRALIX.Actor FindActorByString(Node node)
    {

        if (VELRALIX_Defaults.ii.DialoggerActors.ContainsKey(node.actor))
        {

            currentActor = VELRALIX_Defaults.ii.DialoggerActors[node.actor];
            return VELRALIX_Defaults.ii.DialoggerActors[node.actor];
        }
            

        Debug.LogWarning("No Actor defined with key "+ node.actor + " in defaults setup. \n using current actor.");
        currentActor = defaultActor;
        return defaultActor;
    }
}
