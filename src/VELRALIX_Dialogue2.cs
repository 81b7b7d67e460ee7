/*
 * Plays a linear dialogue from an inspector-edited list of nodes, speaking them in order. Each
 * node gets a global Index when it is constructed, taken from the static NodesIndices dictionary.
 * ActiveNode, by contrast, is a position in DialogList. Begin enables the cutscene camera, sets
 * the CUTSCENE game flag and starts IBegin, which says every node from ActiveNode to the end of
 * the list before End clears both. Start only loads a fixed JSON resource and prints the node
 * names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

[DefineCategory("DebugInfo")]

public class VELRALIX_Dialogue2 : BetterBehaviour {

    #region DebugInfo
    [Show, Category("DebugInfo")]
    public int ActiveNode;
    [Show, Category("DebugInfo")]
    public VELRALIX.Actor ActiveActor;
    [Category("DebugInfo"), Show]
    public string Speech;
    #endregion

    [Display(Seq.Eighth, FormatMethod = "FormatListLabels"), PerItem]
    public List<VELRALIX_Dialogue_BaseNode> DialogList = new List<VELRALIX_Dialogue_BaseNode>();

    /// <summary>
    /// Because the dictionary is static, every VELRALIX_Dialogue2 and every node created anywhere
    /// share this one registry.
    /// </summary>
    [Show]
    public static Dictionary<int, VELRALIX_Dialogue_BaseNode> NodesIndices =new Dictionary<int, VELRALIX_Dialogue_BaseNode>();


    /// <summary>
    /// The constructor registers the node under the current count and uses that key as its Index.
    /// With two nodes already registered, the next one gets key 2 and Index 2.
    /// </summary>
    public abstract class VELRALIX_Dialogue_BaseNode
    {
        public VELRALIX_Dialogue_BaseNode()
        {
            NodesIndices.Add(NodesIndices.Count, this);
            this.Index = NodesIndices.Count-1;
        }
       public int Index{get; set;}
       public abstract VELRALIX.Actor Actor { get; set; }
       public abstract string Speech { get; set; }
        public abstract string NodeType { get; }
    }
    
    public class VELRALIX_Dialogue_SayNode : VELRALIX_Dialogue_BaseNode
    {
        [Hide]
        public override string NodeType
        {
            get
            {
                return "[SAY] ";
            }
        }

        public override VELRALIX.Actor Actor { get; set; }
        [Paragraph]
        public override string Speech { get; set; }

        /// <summary>
        /// Line breaks are stripped so the speech fits in a one-line inspector label.
        /// </summary>
        public override string ToString()
        {
            string display = string.Empty;
            if(this.Speech != null)
            {
                display = this.Speech.Replace("\r", string.Empty).Replace("\n", string.Empty);
            }
            return display;
        }
    }
    public class VELRALIX_DialogeChoiceNode : VELRALIX_Dialogue_BaseNode
    {
        public override string NodeType
        {
            get
            {
                return "[CHOICE] ";
            }
        }

        public override VELRALIX.Actor Actor { get; set; }
        [Paragraph]
        public override string Speech { get; set; }
    }

    /// <summary>
    /// Branch nodes hide actor and speech in the inspector and carry a nested node list instead.
    /// </summary>
    public class VELRALIX_Dialogue_BranchNode : VELRALIX_Dialogue_BaseNode
    {
        [Hide]
        public override string NodeType
        {
            get
            {
                return "[BRANCH] ";
            }
        }
        [Hide]
        public override VELRALIX.Actor Actor { get; set; }
        [Hide]
        public override string Speech { get; set; }
        public List<VELRALIX_Dialogue_BaseNode> DialogList = new List<VELRALIX_Dialogue_BaseNode>();
    }



    void Start () {
        VELRALIX_DialogueIO newDiag = new VELRALIX_DialogueIO();
        var loadedFile = Resources.Load("Dialogues/dialogue02") as TextAsset;
        print(loadedFile.text);
        var nodes = newDiag.Load(loadedFile.text);
        foreach (var node in nodes)
        {
            print(node.name);        
        }

    }
	
    public void Begin()
    {
        VELRALIX.CutsceneCamera.ii.Enable(this.name);
        VELRALIX_GameState.ii.CUTSCENE = true;
        StartCoroutine(IBegin());

    }

    public void End()
    {
        VELRALIX.CutsceneCamera.ii.Disable(this.name);
        VELRALIX_GameState.ii.CUTSCENE = false;
    }

    IEnumerator IBegin()
    {

        // currentNode advances together with ActiveNode, which NextNode increments. Starting from
        // ActiveNode 2 in a list of 5 nodes, nodes 2, 3 and 4 are said.
        int currentNode = ActiveNode;
        while (currentNode < DialogList.Count )
        {
            ActiveActor = GetActorInDialogNode(ActiveNode);
            Speech = GetSpeechInDialogNode(ActiveNode);

            while (ActiveActor.TALKING || VELRALIX_GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }

            ActiveActor.Say(Speech);

            while (ActiveActor.TALKING || VELRALIX_GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }

            NextNode();
            currentNode++;
        }

        yield return new WaitForSeconds(0.1f);
        this.End();
    }

    public void NextNode()
    {
        ActiveNode++;
    }

    public void SetActiveNode(int nodeIndex)
    {
        ActiveNode = nodeIndex;
    }

    public void SetActiveNode(VELRALIX_Dialogue_BaseNode node)
    {
        // The node's position in DialogList, not its Index, which is the global creation number.
        ActiveNode = DialogList.IndexOf(node);
    }

    /// <summary>
    /// Builds the label as index, then type, then actor name, for example "3[SAY] " followed by the
    /// name. Without an actor the label ends in "No actor Yet", and a null slot shows "None".
    /// </summary>
    public string FormatListLabels(VELRALIX_Dialogue_BaseNode node)
    {
        string type = "---";
        string index = "#0-";
        if (node != null ) {

            type = node.NodeType;
            index = node.Index.ToString();

            if (node.Actor != null)
            {
                return index + type + node.Actor.actorName; }
            else
            {
                return index + type + "No actor Yet";
            }
        }
        return "None";
    }

    /// <summary>
    /// A node with no actor is said by the player.
    /// </summary>
    public VELRALIX.Actor GetActorInDialogNode(int node)
    {
        VELRALIX.Actor returnActor = VELRALIX_Player.ii;
        if(DialogList[node].Actor != null)
        {
            returnActor = DialogList[node].Actor;
        }
        return returnActor;
    }

    /// <summary>
    /// A null or empty speech becomes "..." so the actor always has some text to say.
    /// </summary>
    public string GetSpeechInDialogNode(int node)
    {
        string returnSpeech = "...";
        if(DialogList[node].Speech != null)
        {
            returnSpeech = DialogList[node].Speech;
            if (DialogList[node].Speech ==string.Empty)
            {
                returnSpeech = "...";
            }
        }

        return returnSpeech;
        
    }

    /// <summary>
    /// Inspector button that plays the dialogue from the current ActiveNode.
    /// </summary>
    [Show]
    public void TEST()
    {
       this.Begin();
    }

    [Show]
    public void TEST2()
    {
        VELRALIX_Player.ii.Say("asdas");
    }



}
