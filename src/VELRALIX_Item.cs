/*
 * Lets a scene object be taken into the inventory and combined with other interactive objects.
 * Take walks the actor to the item in a coroutine; AddToInventory then moves the item to the
 * TemporalTrash position and stores it in a slot. combine compares the player's focused object
 * with each TargetItems entry, runs the first match's combination method and deselects the slot.
 * Without a match, the player speaks a default or custom refusal. It needs an InteractiveObject on
 * the same GameObject, cached in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VELRALIX;

public class VELRALIX_Item : MonoBehaviour {

	[System.Serializable]
	public class TargetItems{
		public InteractiveObject TargetObject;
		public ItemCombinations combineMethod;
		public Cutscene cutscene;
	}
	public List<TargetItems> ItemsToCombine = new List<TargetItems>();
	
	public enum ItemCombinations{
		Unlock, CreateNew, Cutscene, Custom
	}
	
		[SerializeField]
		private bool inInventory;
		[SerializeField]
		private int inventorySlot;
	
		public Sprite inventorySprite;
		public bool destroyAfterCombine;
		[Tooltip("Check this to use the defaults when trying to combine to a non-combinable object")]
		public bool useRandomUnusableDefaults;
		[Tooltip("Use this to override defaults when using the object in a non-combinable object")]
		public string unusableSpeech;
	private InteractiveObject m_IObject;
	
	private void Awake(){
		m_IObject = GetComponent<InteractiveObject>();
	}
	
	public void combine(){
		// Does nothing unless the player has both a focused object and a selected inventory item.
		if(VELRALIX_Player.ii.FocusedObject && VELRALIX_Player.ii.SelectedInventoryObject){
			foreach(TargetItems t in ItemsToCombine){
					if(VELRALIX_Player.ii.FocusedObject == t.TargetObject){
					GetItemCombination(t);
					
					m_IObject.PostEvent(ActorActions.Combine);
				
					// The slot comes from Inventory's selected index, not from this item's own
					// inventorySlot.
					int index = Inventory.ii.GetSelectedSlot();
					Inventory.ii.DeSelectSlot(index);
					if(destroyAfterCombine){
						Inventory.ii.RemoveItemAtIndex(index);
					}
					return;
				}
			}
			/*
			 * if we get to this point it means that we are trying to use the item against a non combinable object
			 * let's check for the unusable defaults or custom defaults
			 */
			if(useRandomUnusableDefaults || unusableSpeech == string.Empty)
				VELRALIX_Player.ii.Say(VELRALIX_Defaults.ii.GetUnUsableDefaults());
			else
				VELRALIX_Player.ii.Say(unusableSpeech);
			
			// Defaults are spoken when useRandomUnusableDefaults is set or unusableSpeech is
			// empty. Either way the slot is then deselected.
			Inventory.ii.DeSelectSlot(Inventory.ii.GetSelectedSlot());
		} 
	}
	
	void GetItemCombination(TargetItems item){
		switch (item.combineMethod){
			case ItemCombinations.Unlock:
			if(VELRALIX_Player.ii.FocusedObject.GetComponent<Lockable>() != null)
				VELRALIX_Player.ii.FocusedObject.GetComponent<Lockable>().Execute();
			break;	
			case ItemCombinations.Cutscene:
			CombineCutscene(item);
			break;	
			
		case ItemCombinations.CreateNew:
			break;
		// Custom hands control to the virtual Combine, which is empty here so that subclasses can
		// supply it.
		case ItemCombinations.Custom:
			Combine();
		break;
		}
	}
	
	public virtual void Combine(){
		
	}
	
	void CombineCutscene(TargetItems item){
		if(item.cutscene != null) {
			Cutscene _cutscene = item.cutscene;
			// The cutscene starts only if it has not run before and its trigger module is Combine.
			if(!_cutscene.HasRunOnce() && _cutscene.triggerModule == VELRALIX.Cutscenes.TriggerModulesList.Combine)
			{
				_cutscene.Begin ();
			}
		} else {
			Debug.LogError("There is no Cutscene Module set on this Element");
		}
	}
	
	public string getFriendlyName(){
		return m_IObject.getFriendlyName();
	}
	
	public string getName(){
		return m_IObject.getName();
	}
	
	public bool IsInInventory(){
		return inInventory;
	}
	
	public int GetInventorySlot(){
		// Returns 0 when the item is not in the inventory, which looks the same as slot 0.
		if(! IsInInventory())
			return 0;
		return inventorySlot;
	}
	public void SetInventorySlot(int slot){
		inventorySlot = slot;
	}
	
	
	public void AddToInventory(){
		// A GameObject tagged TemporalTrash must exist in the scene.
		transform.position = GameObject.FindGameObjectWithTag("TemporalTrash").transform.position;
		Inventory.ii.AddItem(this);
		inInventory = true;
	}
	
	
	// Take Behaviour
	public void Take(Actor _actor){
		
		StartCoroutine(ITake(_actor));
	
	}
	
	IEnumerator ITake (Actor actor) {
		VELRALIX_GameState.ii.CUTSCENE = true;
		// Each wait polls every 0.1 seconds. CUTSCENE stays true for the whole sequence and is
		// cleared only after the Take event is posted.
		while(actor.WALKING || VELRALIX_GameState.ii.BUSY)
		{
		yield return new WaitForSeconds(.1f);
		}
		StartCoroutine(actor.MoveTo(transform.position, VELRALIX_PlayerMovement.ii.movementSpeed));
		while(actor.WALKING || VELRALIX_GameState.ii.BUSY)
		{
		yield return new WaitForSeconds(.1f);
		}
		actor.Say("TAKE ANIMATION GOES HERE");
		while(actor.TALKING || VELRALIX_GameState.ii.BUSY)
		{
		yield return new WaitForSeconds(.1f);
		}
		AddToInventory();
		m_IObject.PostEvent(ActorActions.Take);
		VELRALIX_GameState.ii.CUTSCENE = false;
	}
}
