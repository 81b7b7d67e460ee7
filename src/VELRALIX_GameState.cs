/*
 * Scene-wide flags that other scripts read and set: in this code Controls reads SOMEONETALKING,
 * BUSY and INVENTORY_ITEM_SELECTED, and CutsceneCamera sets CUTSCENE. StartChildCoroutine lets
 * callers run a coroutine on this object.
 */
using System.Collections;
using Vexe.Runtime.Types;
using UnityEngine;
using System.Collections.Generic;
using VELRALIX;

public class VELRALIX_GameState : BaseBehaviour 
{
    public bool PAUSED;
    public bool SOMEONETALKING;
    public bool CUTSCENE;
    public bool BUSY;

	public bool DIALOG;
	public bool DIALOG_CHOICE_GUI_OPEN;

	public bool INVENTORY_ITEM_SELECTED;
	public bool INVENTORY_MOUSE_EVENT;

	public bool PHABLET_OPEN;
	public bool DATALOG_READER_OPEN;
	public bool PERFORMING_ACTION;

	#region Singletone

	private static VELRALIX_GameState _ii = null;
	public static VELRALIX_GameState ii
	{
		get
		{
			if (_ii == null)
				_ii = (VELRALIX_GameState)FindObjectOfType (typeof(VELRALIX_GameState));

			return _ii;
		}
	}

	#endregion



	void Awake()
	{
		// Only PAUSED is reset on load; other flags keep their serialized values.
		PAUSED = false;
	}

	public void StartChildCoroutine(IEnumerator coroutineMethod)
	{
		StartCoroutine(coroutineMethod);
	}

}
