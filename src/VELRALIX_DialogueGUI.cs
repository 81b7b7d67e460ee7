/*
 * Singleton that owns the dialogue choice canvas and its buttons. The enabled flag of the canvas
 * is the open state, and Show and Hide toggle it. A click stores the button's index in
 * ClickedButton, which stays -1 until buttonClicked is called. MapButtons, run from an inspector
 * button, fills each ChoiceButton's text from the Text component under its button.
 */
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
public class VELRALIX_DialogueGUI :  BetterBehaviour{

    public Canvas dialogueCanvas;
    [Show]
    [Button("MapButtons","FillButtonProp"),Tooltip("Press the button to reference all children compoentents (eg: Text) in the buttons list")]
    string FillButtonProperties;
    int clickedButton = -1;
    [Display(Seq.Second)]
    public ChoiceButton[] Buttons;
    [Hide]
    public static VELRALIX_DialogueGUI ii { get; private set; }
    /// <summary>
    /// A second instance destroys its whole GameObject, so the first instance stays as ii.
    /// </summary>
    void Awake()
    {
        if (ii != null && ii != this)
        {
            Destroy(this.gameObject);
            return;
        }
        ii = this;
    }


    public bool IsOpen
    {
        get
        {
            return dialogueCanvas.enabled;
        }
    }


    public int ClickedButton
    {
        get
        {
            return clickedButton;
        }
        set
        {
            clickedButton = value;
        }
    }

    [Show]
    public void Show()
    {
        dialogueCanvas.enabled = true;
    }

    [Show]
    public void Hide()
    {
        dialogueCanvas.enabled = false;
    }

    public void MapButtons(string button)
    {
        for (int i=0; i<Buttons.Length;i++)
        {
            Buttons[i].buttonText = Buttons[i].button.gameObject.GetComponentInChildren<Text>();
        }

    }

    public void buttonClicked(int btn)
    {

        clickedButton = btn;
    }

    /// <summary>
    /// Pairs a UI button with its label and the dialogue node it selects. HideButton and ShowButton
    /// keep hidden in step with whether the GameObject is active.
    /// </summary>
    public class ChoiceButton
    {
        public Button button;
        public Text buttonText;
        public VELRALIX_DialogueIO.Node node;
        public bool hidden = false;


        public void HideButton()
        {
            this.button.gameObject.SetActive(false);
            hidden = true;
        }

        public void ShowButton()
        {
            this.button.gameObject.SetActive(true);
            hidden = false;
        }
    }



}
