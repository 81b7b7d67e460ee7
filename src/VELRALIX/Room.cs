/*
 * A room that owns a walkable-area child, tracks the actors inside it and can run its list of game
 * events in order. Load makes it the active room and hands its grid to WalkableArea. AddActor
 * moves an actor in from its previous room and picks the speech UI and sprite visibility from the
 * room type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX{
	public class Room : Actions {
	
	    public string roomName;
	    public RoomType roomType;
	
		[Comment("This will override the UI asignation for puzzle rooms and cvinematics, and will keep usimng the actors UI. Use with careful", loadIcon = true)]
		public bool ignoreTextUI = false;
		
		[Comment("Events to execute at demand", loadIcon = true)]
		public List<GameEvent> roomEvents;
		
	    private VELRALIX_Grid grid;
	
	    [Display]
	    public List<Actor> ActorsInRoom;
	
	    /// <summary>
	    /// Creates the walkable-area child only when the room has no VELRALIX_Grid. roomName is set only
	    /// in that case.
	    /// </summary>
	    public void Reset()
	    {
	        if(gameObject.GetComponentInChildren<VELRALIX_Grid>()== null)
	        {
	            roomName = this.gameObject.name;
	            GameObject _gizmo;
	            _gizmo = new GameObject ();
	            _gizmo.transform.parent = this.transform;
	            _gizmo.transform.localPosition = Vector3.zero;
	            _gizmo.name = "Walkable Area";
	            _gizmo.AddComponent<PolygonCollider2D>();
	            _gizmo.AddComponent<VELRALIX_Grid>();
	        }
	    }
	    
	    public void Load()
	    {
			// grid is null when the room has no VELRALIX_Grid child.
			grid = GetComponentInChildren<VELRALIX_Grid>();
			WalkableArea.ii.grid = grid;
			RoomManager.ii.activeRoom = this;
			// Cinematic rooms must also carry a CinematicRoom component, whose Execute runs as
			// soon as the room loads.
			if(roomType == RoomType.Cinematic){
				GetComponent<CinematicRoom>().Execute();
			}
	    }
		
	    public void UnLoad()
	    {
					
	    }
	
	    public void AddActor(Actor actor, Exit exit)
	    {
	        // With an exit, the actor is placed on that exit's sweet spot; with null it keeps its
	        // position.
	        if(exit!=null)
	            actor.transform.position = exit.interactiveObject.SweetSpot;
	        // Removing the actor from the old list first keeps it listed in one room, and
	        // re-adding it to the same room does not duplicate it. ActorsInRoom must be non-null.
	        if(actor.CurrentRoom != null && actor.CurrentRoom.ActorsInRoom.Contains(actor))
	            actor.CurrentRoom.ActorsInRoom.Remove(actor);
	
	        actor.CurrentRoom = this;
	        ActorsInRoom.Add(actor);
		
	        switch( roomType)
	        {
	            case RoomType.Normal:
	                actor.speechTextUI = actor.mainCamSpeechTextUI;
					actor.RenderSprites(true);
	                break;
	            case RoomType.Puzzle:
					// ignoreTextUI keeps the actor's current speech UI, but sprites are hidden in
					// Puzzle and Cinematic rooms either way.
					if(!ignoreTextUI) actor.speechTextUI = RoomManager.ii.PuzzleRoomActorSpeechUI;
					actor.RenderSprites(false);
	                break;
	            case RoomType.Cinematic:
					if(!ignoreTextUI) actor.speechTextUI = RoomManager.ii.CinematicRoomActorSpeechUI;
					actor.RenderSprites(false);
	                print ("Cinematic Room");
	                break;
					
					default:
	           	break;
	        }
	    }
	
	    public VELRALIX_Grid FindWalkableArea() {
	        if(!IsWalkable)
	            return null;
	
	        return GetComponentInChildren<VELRALIX_Grid>();
	    }
	
	    public bool IsWalkable
	    {
	        get{
	            if(GetComponentInChildren<VELRALIX_Grid>() != null)
	                return true;
	            return false;
	        }
	    }
		
		/// <summary>
		/// Each non-null event runs to completion as a nested coroutine before the next one starts.
		/// The short final wait runs even when there are no events.
		/// </summary>
		public override IEnumerator ExecuteAction()
		{
			if(roomEvents != null && roomEvents.Count > 0)
			{
				foreach(GameEvent e in roomEvents)
				{
					if(e != null)
					{
						yield return StartCoroutine(e.IExecute());
					}
				}
			}
			yield return new WaitForSeconds(.01f);
		}
	}
}
