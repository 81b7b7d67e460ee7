/*
 * Plays a JSON dialogue graph as a cutscene. VELRALIX_DialogueIO holds the nodes and
 * VELRALIX_DialogueGUI shows the choice buttons. LoadDialogResource must run before Begin, because
 * IBegin uses the dialog that it creates. Begin enables the cutscene camera and starts IBegin,
 * which has the active actor say text and choice nodes, offers a node's choices as buttons, and
 * handles the special Win and Lose nodes through the Date component. When the walk reaches a node
 * with no next, End disables the camera and starts the Date component's INewDate.
 */
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;

public class VELRALIX_Dialogue : BetterBehaviour{
    [Comment("Drag JSON Dialog File here", true)]
    public TextAsset DialogueText;

    [Comment("Put the start node ID here. This will be the first node played on the conversation. \n It can be updated dynamically.", true)]
    public string startNodeID;

    [Comment("If true, it will reverse the buttons drawing order", true)]
    public bool reverseOrder;

    VELRALIX_DialogueIO dialog;
    System.Collections.Generic.IEnumerable<VELRALIX_DialogueIO.Node> dialogNodes;

	void Start () {
	
	}
	
    public void Begin()
    {
        VELRALIX.CutsceneCamera.ii.Enable(this);
        StartCoroutine(IBegin());
    }

    public void End()
    {
        VELRALIX.CutsceneCamera.ii.Disable(this);
        // INewDate comes from the Date component, but it runs as a coroutine hosted by this
        // behaviour.
        StartCoroutine(GetComponent<Date>().INewDate());
    }


    public void LoadDialogResource(TextAsset dialogueText)
    {
        // A fresh VELRALIX_DialogueIO is created even when the asset is null, so no nodes are loaded
        // then.
        dialog = new VELRALIX_DialogueIO();

        if(dialogueText == null)
        {
            Debug.LogError("No dialogue resource file (JSON) loaded, Aborting!");
            return;
        }
        // The dialog indexes the nodes by id and by name, and dialogNodes keeps the list as it was
        // loaded.
        dialogNodes = dialog.Load(dialogueText.text);
    }

    void PrintAllNodes(System.Collections.Generic.IEnumerable<VELRALIX_DialogueIO.Node> _dialogNodes)
    {
        if (_dialogNodes == null)
            return;

        foreach(var node in _dialogNodes)
        {
            print(node.name + node.id + node.next);
        }
    }

    IEnumerator IBegin() {

        // If startNodeID matches no node, the walk starts at the first node of the id map instead.
        dialog.Begin(dialog.GetById(startNodeID));

        while (dialog.Status != VELRALIX_DialogueIO.DialogStatus.Finished)
        {
            // Text and Choice nodes are spoken first, and any choices they carry are then offered
            // as buttons.
            if (dialog.ActiveNode.type == VELRALIX_DialogueIO.Node.Type.Text || dialog.ActiveNode.type == VELRALIX_DialogueIO.Node.Type.Choice)
            {
                yield return StartCoroutine(ITextNode());
                if (dialog.ActiveNode.choices != null && dialog.ActiveNode.choices.Count > 0)
                {
                    yield return StartCoroutine(IChoiceNode());
                }
            }
            else if (dialog.ActiveNode.type == VELRALIX_DialogueIO.Node.Type.Node)
            {
                //CheckForSpecialNodes
                if(dialog.ActiveNode.name == "Win")
                {
                    Debug.Log("WIN GAME");
                    // Win leaves the coroutine at once, so End is not called from here and the
                    // camera stays enabled.
                    GetComponent<Date>().WinGame();
                    yield break;
                }

                 else if (dialog.ActiveNode.name == "Lose")
                {
                    Debug.Log("Lose Lady");
                    // Lose does not stop the loop, so the walk continues from this node's next
                    // afterwards.
                    GetComponent<Date>().LoseLady();
                }

                else if (dialog.ActiveNode.choices != null && dialog.ActiveNode.choices.Count > 0)
                {
                    yield return StartCoroutine(IChoiceNode());
                }
            }

            //start the next node
            dialog.NextNode(dialog.ActiveNode);
        }

        yield return new WaitForSeconds(0.1f);
        End();

    }

    /// <summary>
    /// Waits until the active actor is free, has it say the node's name field as its text, and
    /// waits again until it is done. Other node types only wait 0.1 seconds.
    /// </summary>
    IEnumerator ITextNode()
    {
        if (dialog.ActiveNode.type == VELRALIX_DialogueIO.Node.Type.Text || dialog.ActiveNode.type == VELRALIX_DialogueIO.Node.Type.Choice)
        {
            while (dialog.ActiveActor.TALKING || VELRALIX_GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }

            dialog.ActiveActor.Say(dialog.ActiveNode.name);

            while (dialog.ActiveActor.TALKING || VELRALIX_GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// Shows the buttons and polls every 0.1 seconds while the canvas is open. A click makes the
    /// picked node active and sets its speaker. Hiding the GUI then ends the loop after the picked
    /// node is spoken. The caller's NextNode then follows the picked node's next.
    /// </summary>
    IEnumerator IChoiceNode()
    {
        //follow player and align camera.
        VELRALIX.CutsceneCamera.ii.AlignWithMainCamera();

        //prepare your gui buttons for displaying.
        SetupGUIChoicesButtons();

        //do GUIbutton options
        VELRALIX_DialogueGUI.ii.Show();
        while (VELRALIX_DialogueGUI.ii.IsOpen)
        {

            //get active node selected
            if (VELRALIX_DialogueGUI.ii.ClickedButton != -1)
            {
                dialog.ActiveNode = VELRALIX_DialogueGUI.ii.Buttons[VELRALIX_DialogueGUI.ii.ClickedButton].node;
                // A node that names an actor is said by that actor, any other by the player.
                if(dialog.ActiveNode.actor == null)
                {
                    dialog.ActiveActor = VELRALIX_Player.ii;
                }
                else
                {
                    dialog.ActiveActor = dialog.GetNodeActor(dialog.ActiveNode);
                }
                // Resetting the value to -1 means each click is handled only once.
                VELRALIX_DialogueGUI.ii.ClickedButton = -1;

                //take the input and close it
                VELRALIX_DialogueGUI.ii.Hide();

                //play the next node;
                yield return StartCoroutine(ITextNode());
            }

            yield return new WaitForSeconds(0.1f);
        }

            Debug.Log(dialog.ActiveNode.next);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Hides every button, then fills one button per choice with the target node's title and the
    /// node itself. Buttons must be at least as many as the choices.
    /// </summary>
    void SetupGUIChoicesButtons()
    {
        //setup GUI with the activeNode choices info, then show it
        foreach (var singleButton in VELRALIX_DialogueGUI.ii.Buttons)
        {
            singleButton.HideButton();
        }

        var buttons = VELRALIX_DialogueGUI.ii.Buttons;
        // With reverseOrder, choice i goes to button Count-1-i. With three choices, choice 0 lands
        // on button 2 and choice 2 on button 0.
        if (reverseOrder)
        {
            for (int i = dialog.ActiveNode.choices.Count - 1; i >= 0; i--)
            {
                print ("Choice :" + dialog.ActiveNode.choices[i]);
                buttons[(dialog.ActiveNode.choices.Count - 1)-i].buttonText.text = dialog.GetById(dialog.ActiveNode.choices[i]).title;
                buttons[(dialog.ActiveNode.choices.Count - 1) - i].node = dialog.GetById(dialog.ActiveNode.choices[i]);
                buttons[(dialog.ActiveNode.choices.Count - 1) - i].ShowButton();
            }
        }
        else
            for (int i = 0; i <= dialog.ActiveNode.choices.Count - 1; i++)
        {
                print("Choice :" + dialog.ActiveNode.choices[i]);
                buttons[i].buttonText.text = dialog.GetById(dialog.ActiveNode.choices[i]).title;
                buttons[i].node = dialog.GetById(dialog.ActiveNode.choices[i]);
                buttons[i].ShowButton();

        
        }
    }
}
