/*
 * Holds a list of UI slots for carried items and a scene instance found lazily through ii. AddItem
 * fills the first empty slot and tells the item its index. SelectSlot marks a slot as chosen for
 * combining: it records the index in selectedSlot and publishes the item to the player and the
 * game state. DeSelectSlot clears that choice. A slot can be raised to show its action popup, and
 * opening one first lowers all the others.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace VELRALIX{
	public class Inventory : BaseBehaviour {

		private static Inventory _ii = null;
		/// <summary>
		/// The first access searches the scene. If nothing is found it returns null and searches
		/// again on the next access.
		/// </summary>
		public static Inventory ii{
			get{
				if(_ii == null)
					_ii = (Inventory)FindObjectOfType(typeof(Inventory));
				return _ii;
			}
		}	

		[System.Serializable]
		public class InventorySlot
		{
			public GameObject slotGameObject;
			public VELRALIX_Item item;
			public Sprite itemSprite;
			public GameObject itemSpriteGO;
			public bool isPopupOpen;
			private GameObject inventoryActionPopUp;
			
			/// <summary>
			/// itemSpriteGO must carry an Image. item must already be set, because itemSprite is
			/// read from the item rather than from the argument.
			/// </summary>
			public void SetSprite(Sprite sprite){
				Image img = itemSpriteGO.GetComponent<Image>();
				img.enabled = true;
				img.sprite = sprite;
				itemSprite = item.inventorySprite;
			}
			public void RemoveSprite(){
				Image img = itemSpriteGO.GetComponent<Image>();
				img.enabled = false;
			}
			
			public void OpenPopUp(){
				// Nothing moves while the shared actions popup is open.
				if(ActionsPopup.ii.IsOpen()){
					
				} else {
					// Raising the slot to y = 40 is what shows it as open. ClosePopUp puts it back
					// at y = 0; x stays.
					slotGameObject.transform.localPosition = new Vector2(slotGameObject.transform.localPosition.x, 40f);
					isPopupOpen = true;
				}
			}
			public void ClosePopUp(){
				slotGameObject.transform.localPosition = new Vector2(slotGameObject.transform.localPosition.x, 0f);
				isPopupOpen = false;
			}
			public bool isEmpty(){
				return item == null;
			}
			
			public override string ToString(){
				if(item == null){
					return "Empty";
				} else
					return item.name + " (" + item.gameObject.name + ")"?? "Empty"; 
			}
		}
		
	    public VELRALIX_Item tempItem;
		public List<InventorySlot> slots = new List<InventorySlot>();
		public LayerMask inventoryLayer;
		
		public Canvas inventoryCanvas;
		private int selectedSlot = 0;
		// Use this for initialization
		void Start () {
		
		}
		
		/// <summary>
		/// When FindEmptySlot returns -1, nothing is stored and the player only speaks a refusal.
		/// </summary>
		public void AddItem(VELRALIX_Item item){
			int _slot = FindEmptySlot();
			if(_slot >= 0){
				slots[_slot].item = item;
				slots[_slot].SetSprite(item.inventorySprite);
				item.SetInventorySlot(_slot);
			} else {
				VELRALIX_Player.ii.Say("I can't carry any more objects!");
			}
		}
		
		public void RemoveItemAtIndex (int index){
			slots[index].item = null;
			slots[index].RemoveSprite();
		}
		/// <summary>
		/// Returns the lowest empty index, or -1 when every slot holds an item or the list is
		/// empty.
		/// </summary>
		public int FindEmptySlot(){
			for(int i = 0; i < slots.Count; i++){
				if(slots[i].isEmpty()){
					return i;
				}
			}
			return -1;
		}
	
		/// <summary>
		/// Empty slots are ignored, so selectedSlot changes only to a slot holding an item.
		/// </summary>
		public void SelectSlot(int index){
			if(slots[index].item != null){
				slots[index].slotGameObject.GetComponent<Image>().color = Color.red;
				VELRALIX_Player.ii.SelectedInventoryObject = slots[index].item;
	            VELRALIX_GameState.ii.INVENTORY_ITEM_SELECTED = true;
				selectedSlot = index;
			}
		}
		/// <summary>
		/// selectedSlot keeps its value here.
		/// </summary>
		public void DeSelectSlot(int index){
			if(slots[index].item != null){
				slots[index].slotGameObject.GetComponent<Image>().color = Color.white;
				VELRALIX_Player.ii.SelectedInventoryObject = null;
	            VELRALIX_GameState.ii.INVENTORY_ITEM_SELECTED = false;
			}
		}
		// Inventory Item Actions
		public void OpenSlotPopUp(int index){
			// A second press on a raised slot lowers it. Otherwise all slots are lowered first, so
			// at most one ends up raised.
			if(slots[index].item != null){
				if(slots[index].isPopupOpen)
					slots[index].ClosePopUp();
				else {
					CloseAllPopUps();
					slots[index].OpenPopUp();
				}
			}
		}
		
		public void ExamineItem(int index){
			CloseAllPopUps();
			VELRALIX_Player.ii.FocusedObject = slots[index].item.gameObject.GetComponent<InteractiveObject>();
			CharacterActions.Examine();
		}
		
		/// <summary>
		/// Selecting the slot is what lets VELRALIX_Item.combine later find it through
		/// GetSelectedSlot.
		/// </summary>
		public void CombineItem(int index){
			CloseAllPopUps();
			SelectSlot(index);
		}
		
		private void CloseAllPopUps(){
			for(int i = 0; i < slots.Count; i++){
				slots[i].ClosePopUp();
			}
		}
		
		
		// Getters
		public int GetSelectedSlot(){
			return selectedSlot;
		}
		
		public void Show(){
			inventoryCanvas.enabled = true;
		}
		
		public void Hide(){
			inventoryCanvas.enabled = false;
		}
	}
}
