/*
 * Polls mouse and keyboard each frame and turns them into player moves and actions on interactive
 * objects, gated by flags in VELRALIX_GameState. Before each object action it stores the target in
 * VELRALIX_Player.ii.FocusedObject, then calls CharacterActions or the actions popup.
 */
using UnityEngine;

namespace VELRALIX
{
public class Controls : MonoBehaviour {
		
	public InputType inputType;
	public ActorActions RightClickAction;
	public bool leftClickSkipSpeech;

	/// <summary>
	/// A left click while someone talks only skips speech. The mouse focuses, opens the popup,
	/// combines or walks; the keyboard walks and acts on the object overhead. Neither does while
	/// speech keeps the game BUSY.
	/// </summary>
	void Update()
	{
		// Returning here skips the rest of the frame, so no hover text or movement update runs on
		// a skipping click.
		if(Input.GetMouseButtonDown(0) && leftClickSkipSpeech && VELRALIX_GameState.ii.SOMEONETALKING)
		{
			Actor.SkipNextText(true);
			return;
		}
		bool busy = VELRALIX_GameState.ii.BUSY;
		// This block runs for every type but Keyboard and the one below for every type but Mouse,
		// so any other type gets both.
		if(inputType != InputType.Keyboard)
		{
			Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Only colliders on InteractiveLayer count; a hit without an InteractiveObject
			// component is treated as empty space.
			Collider2D hit = Physics2D.OverlapPoint(mouse, VELRALIX_Defaults.ii.InteractiveLayer);
			InteractiveObject obj = hit != null ? hit.GetComponent<InteractiveObject>() : null;
			if(obj != null)
				VELRALIX_HotSpotsGUI.ii.UpdateText(obj);
			else
				VELRALIX_HotSpotsGUI.ii.ClearText();

			if(Input.GetMouseButtonDown(0) && !busy)
			{
				// Priority: empty space walks there, a selected inventory item combines with the
				// object, otherwise the popup opens. A click on an object while the popup is
				// already open does nothing.
				if(obj == null)
				{
					StartCoroutine(VELRALIX_Player.ii.MoveTo(mouse, VELRALIX_PlayerMovement.ii.movementSpeed));
				}
				else if(VELRALIX_GameState.ii.INVENTORY_ITEM_SELECTED)
				{
					VELRALIX_Player.ii.FocusedObject = obj;
					CharacterActions.Combine();
				}
				else if(!ActionsPopup.ii.IsOpen())
				{
					VELRALIX_Player.ii.FocusedObject = obj;
					ActionsPopup.ii.Show();
				}
			}
			if(Input.GetMouseButtonDown(1) && obj != null && !busy)
			{
				VELRALIX_Player.ii.FocusedObject = obj;
				RunAction(RightClickAction);
			}
		}
		if(inputType != InputType.Mouse)
		{
			// While busy the axis is forced to 0 and still sent, which halts walking; Flip runs
			// only when the axis sign disagrees with the facing.
			float axis = busy ? 0 : Input.GetAxis("Horizontal");
			if((axis > 0 && !VELRALIX_Player.ii.FACINGRIGHT) || (axis < 0 && VELRALIX_Player.ii.FACINGRIGHT))
				VELRALIX_PlayerMovement.ii.Flip();
			VELRALIX_PlayerMovement.ii.SetMovement(axis);

			if(busy) return;
			VELRALIX_HotSpotsGUI keys = VELRALIX_HotSpotsGUI.ii;
			if(Input.GetKeyDown(keys.LookKey)) RunAction(ActorActions.Examine);
			if(Input.GetKeyDown(keys.TakeKey)) RunAction(ActorActions.Take);
			if(Input.GetKeyDown(keys.OpenKey)) RunAction(ActorActions.Open);
			if(Input.GetKeyDown(keys.UseKey)) RunAction(ActorActions.Use);
		}
	}

	void RunAction(ActorActions action)
	{
		switch(action)
		{
			case ActorActions.Examine: CharacterActions.Examine(); break;
			case ActorActions.Use: CharacterActions.Use(); break;
			case ActorActions.Open: CharacterActions.OpenClose(); break;
			case ActorActions.Talk: CharacterActions.Talk(); break;
			case ActorActions.Exit: CharacterActions.Exit(); break;
			case ActorActions.Take: CharacterActions.Take(); break;
			case ActorActions.Combine: CharacterActions.Combine(); break;
		}
	}

	private static Controls _ii = null;
	public static Controls ii
	{
		get
		{
			if (_ii == null)
				_ii = (Controls)FindObjectOfType(typeof(Controls));
				
			return _ii;
		}
	}



}
}
