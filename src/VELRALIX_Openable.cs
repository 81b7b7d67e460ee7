/*
 * Opens, closes and unlocks an object through a three-value state and mirrors that state onto an
 * optional Animator. OpenClose and Unlock can first walk the player to the focused object. They
 * then start a coroutine that waits until the player stops walking and the game is no longer busy,
 * changes the state, syncs the animator and clears CUTSCENE. Examine chooses, in order, a
 * container listing, a state-specific custom text, or the Examinable's configured behaviour. Awake
 * caches sibling components, so they must be present by then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VELRALIX;

[RequireComponent(typeof(InteractiveObject))]
public class VELRALIX_Openable : MonoBehaviour {
    public enum DoorStates{
        Closed, Open, Locked
    }

    private Examinable m_examinable;
    private InteractiveObject m_IObject;
	public DoorStates state = DoorStates.Closed;
	public bool movePlayerBeforeOpen = false;
	[Tooltip("Only used when state == Locked. When this ITem  is used against this openable object it will go from state locked to closed.")]
	public bool animatePlayer = false;
	public Animator playerAnimator;
	public string playerAnimationParameter;
	[Tooltip("Check this if the object should be animated when opened/closed.")]
	public bool animated;
	[Tooltip("If animated set to true, this should point to the \tobject's animator. \n Animator should have a parameter 'Open' which will listen to this module open/closed state.")]
	public Animator animator;
	public string animatorOpenParameter;
	public string animatorClosedParameter;
	public string animatorLockedParameter;
	public bool useOpenablesDefaults;
	[Tooltip("Text the player will say after trying to open the locked object. Leave Empty for defaults")]
	public string lockedText;
	[Tooltip("Text the player will say after succesfully unlock the object")]
	public string unlockText;
	[Tooltip("Overrides examination text and use a custom text. \n useful when you want to display a different text when the object is open or closed.\n leave empty to play default text")]
	public string closedText;
	[Tooltip("Overrides examination text and use a custom text. \n useful when you want to display a different text when the object is open or closed. \n leave empty to play default text")]
	public string openText;


	void Awake () {
		m_examinable = GetComponent<Examinable>();
		m_IObject = GetComponent<InteractiveObject>();
	}
	/// <summary>
	/// Syncing in Start makes the animator match the state set in the inspector.
	/// </summary>
	void Start(){
		SyncWithAnimator();
	}

	public void Examine()
	{
		// The container branch also needs a VELRALIX_OpenableContainer. Custom texts apply only to
		// Closed and Open, so a Locked object always falls through to the Examinable, which must
		// be present.
		if(m_IObject.container && GetComponent<VELRALIX_OpenableContainer>().AutoExamineItems && state == DoorStates.Open)
		{
			VELRALIX_Player.ii.Say(GetComponent<VELRALIX_OpenableContainer>().autoExamineItems());
		} else if (closedText != string.Empty && state == DoorStates.Closed)
		{
			VELRALIX_Player.ii.Say(GetCustomExaminationText());
		} else if (openText != string.Empty && state == DoorStates.Open)
		{
			VELRALIX_Player.ii.Say(GetCustomExaminationText());
		} else {
			switch(m_examinable.examineBehaviour){
				case Examinable.examineType.LinearText:
					m_examinable.ExamineLinear();
					break;
				case Examinable.examineType.LinearThenLastText:
					// LinearThenLastText uses the same ExamineLinear call as LinearText.
					m_examinable.ExamineLinear();
					break;
				case Examinable.examineType.LinearThenRandomText:
					m_examinable.ExamineLinearThenRandom();
					break;
				case Examinable.examineType.RandomText:
					m_examinable.ExamineRandom();
					break;
			}
		}
	}
	 
	/// <summary>
	/// Returns an empty string for Locked.
	/// </summary>
	public virtual string GetCustomExaminationText(){
		string _txt = string.Empty;
			switch(state){
				case DoorStates.Closed:
				_txt = closedText;
				break;
				case DoorStates.Open:
				_txt = openText;
				break;
			}
		return _txt;
	}
	
	public void OpenClose()
	{
	/* first see if we have any cutscene in this module so we can open it or not. */
		if(GetComponentInChildren<Cutscene>()!=null)
		{
			Cutscene _cutscene = GetComponentInChildren<Cutscene>();
			// An Open-triggered cutscene child that has not run takes over the whole action: the
			// state does not change and no Open event is posted.
			if(!_cutscene.HasRunOnce() && _cutscene.triggerModule == VELRALIX.Cutscenes.TriggerModulesList.Open)
			{
				_cutscene.Begin ();
				return;
			}
		}
		
		if(movePlayerBeforeOpen){
			VELRALIX_GameState.ii.CUTSCENE = true;
			StartCoroutine(VELRALIX_Player.ii.MoveTo(VELRALIX_Player.ii.FocusedObject.transform.position, VELRALIX_PlayerMovement.ii.movementSpeed));
		}
		// The Open event is posted as soon as the coroutine starts, before the state changes, and
		// also when the object is locked.
		StartCoroutine("IOpen");
		m_IObject.PostEvent(ActorActions.Open);
	 }
	
	public IEnumerator IOpen()
	{
		print ("Opening");
		while(VELRALIX_Player.ii.WALKING || VELRALIX_GameState.ii.BUSY)
		{
			yield return new WaitForSeconds(.1f);
		}
		
		// Locked only produces speech and leaves the state unchanged. Closed and Open toggle into
		// each other.
		if(state == DoorStates.Locked){
			if(lockedText != string.Empty){
				VELRALIX_Player.ii.Say(lockedText);
			} else {
				VELRALIX_Player.ii.Say(VELRALIX_Defaults.ii.GetLockedDefaults());
			}
		}else if(state == DoorStates.Closed){
			state = DoorStates.Open;
		} else if(state == DoorStates.Open){
			state = DoorStates.Closed;
		}
		SyncWithAnimator();
		VELRALIX_GameState.ii.CUTSCENE = false;
	}

	public void Unlock(){
		if(movePlayerBeforeOpen){
			VELRALIX_GameState.ii.CUTSCENE = true;
			StartCoroutine(VELRALIX_Player.ii.MoveTo(VELRALIX_Player.ii.FocusedObject.transform.position, VELRALIX_PlayerMovement.ii.movementSpeed));
		}
		StartCoroutine("IUnlock");
	}
	
	public IEnumerator IUnlock(){
		while(VELRALIX_Player.ii.WALKING || VELRALIX_GameState.ii.BUSY)
		{
			yield return new WaitForSeconds(.1f);
		}
		
		// Only Locked moves to Closed; any other state just gets the fixed reply.
		if(state == DoorStates.Locked){
			state = DoorStates.Closed;
			if(unlockText != string.Empty){
				VELRALIX_Player.ii.Say(unlockText);
			} else {
				VELRALIX_Player.ii.Say(VELRALIX_Defaults.ii.GetUnlockDefaults());
			}
		} else {
			VELRALIX_Player.ii.Say("It's not locked");
		}
		SyncWithAnimator();
		VELRALIX_GameState.ii.CUTSCENE = false;
	}
	
	/// <summary>
	/// Sets exactly one of the three animator bools true: the one matching state. animator and all
	/// three parameter names must be set whenever animated is true.
	/// </summary>
	public void SyncWithAnimator(){
		if(animated){
			animator.SetBool(animatorOpenParameter, DoorStateToBool(DoorStates.Open));
			animator.SetBool(animatorClosedParameter, DoorStateToBool(DoorStates.Closed));
			animator.SetBool(animatorLockedParameter, DoorStateToBool(DoorStates.Locked));
		}
	}
	
	
	private bool DoorStateToBool(DoorStates _state){
		if(_state == state)
			return true;
		else 
			return false;
	}
}
