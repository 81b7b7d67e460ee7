/*
 * Keeps an interactive scene object's list of allowed actor actions in step with the module
 * components on the same GameObject, and maps its interaction state to a physics layer.
 * FindModules checks each kind of module, sets the matching hidden flag, and adds or removes the
 * matching ActorActions entry. Lockable and container modules set only their flags and add no
 * action. Because the class runs in edit mode, Update repeats this every frame in the Windows or
 * macOS editor, so adding or removing a module changes allowedActions at once. Obstacles also get
 * their sprite sorting order recomputed from Y every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{
	[RequireComponent(typeof (Collider2D))]
	[ExecuteInEditMode]
	[DefineCategory("Setup")]
	[DefineCategory("Status", "Events")]
	[DefineCategory("Help")]
	public class InteractiveObject : BaseObject{
	    [Category("Setup")][Comment("The name of the object. I will be used on hotspots display", loadIcon=true)]
	    public string Name;
	    [Category("Setup")][Show][Comment("The name of the object. I will be used on hotspots display", loadIcon=true)]
		public string friendlyName;
	    [Category("Setup")][Show]public string article;
		[Category("Setup")][Comment("The obstacle flag, if tru, will update the Z axis automatically acording to its current Y axis. Useful for objects in the middle of the screen wich an actor will be behind and in front according to its Y axis position.)", loadIcon=true)]
		public bool obstacle;
	    [Button("SwitchState")]
	    [Comment("The State defines the posibility to interact with the object and to show it or hide it.", loadIcon=true)]
	    public ObjectStates State;
		
	    [Category("Setup")][Comment("The 'Sweet Spot', is the prefered spot where the actor would walk to in order execute an action.", loadIcon=true)]
	    [BetterV2]
	    public Vector2 sweetSpotCoordinates;
	    [Category("Setup")][VisibleWhen("obstacle")]
	    public SpriteRenderer spriteRenderer;
		
		/// <summary>
		/// Set only by FindModules; each mirrors whether its module is present, and several guard
		/// the removal of their action.
		/// </summary>
		[Hide]public bool examinable;
		[Hide]public bool usable;
		[Hide]public bool openable;
		[Hide]public bool container;
		[Hide]public bool lockable;
		[Hide]public bool talkable;
		[Hide]public bool exit;
		[Hide]public bool takeable;
		[Hide]public bool combinable;
		
		/// <summary>
		/// Each action appears at most once, since FindModules adds an entry only when it is not
		/// already present.
		/// </summary>
		[Category("Status")][Display][Show]
		public List<ActorActions> allowedActions = new List<ActorActions>();
		
	    /// <summary>
	    /// The layer index is log base 2 of a single-bit mask value: a mask value of 256 (bit 8)
	    /// gives layer 8.
	    /// </summary>
	    public void SwitchState(ObjectStates _state){
	    	if(_state == ObjectStates.Interactive)
	        	gameObject.layer = (int) Mathf.Log(VELRALIX_Defaults.ii.InteractiveLayer.value, 2);
			if(_state == ObjectStates.NonInteractive)
				gameObject.layer = (int)Mathf.Log(VELRALIX_Defaults.ii.NonInteractiveLayer.value, 2);
			if(_state == ObjectStates.Hidden)
	        	gameObject.layer = (int)Mathf.Log(VELRALIX_Defaults.ii.HiddenLayer.value, 2);
	    }

		/// <summary>
		/// The offset is relative to the world position: at (2, 1) with sweetSpotCoordinates (0,
		/// -0.5) the actor walks to (2, 0.5).
		/// </summary>
		public Vector2 SweetSpot { get {return (Vector2)transform.position + sweetSpotCoordinates; } }
		
		private void OnDrawGizmosSelected()
		{
			// The marker is skipped only when the world-space sweet spot is exactly the origin.
			if( SweetSpot != Vector2.zero)
			{
				Gizmos.color=Color.yellow;
				
				Gizmos.DrawSphere(SweetSpot,0.15f);
			}
		}
		
		/// <summary>
		/// Unity calls Reset when the component is added or reset from the inspector. It puts the
		/// object on the interactive layer, uses the GameObject name for both names, sets the
		/// article to "the" and fills allowedActions from the modules already attached.
		/// </summary>
		public virtual void Reset()
		{
	        gameObject.layer = (int)Mathf.Log(VELRALIX_Defaults.ii.InteractiveLayer.value, 2);
			if(GetComponent<SpriteRenderer>() != null)
				spriteRenderer = GetComponent<SpriteRenderer>();
			Name = gameObject.name;
			friendlyName = Name;
			article = "the";
			FindModules();
		}
		
		void Update(){
			if(Application.platform == RuntimePlatform.WindowsEditor 
			   || Application.platform == RuntimePlatform.OSXEditor){
				FindModules();
		   } 
		    // Sorting order is Y times -10, truncated: y = 1.5 gives -15 and y = -2 gives 20, so
		    // objects lower on screen draw in front. spriteRenderer must be assigned whenever
		    // obstacle is set.
		    if(obstacle){
		    	spriteRenderer.sortingOrder = (int)(this.transform.position.y * -10);
		   }
		}
		
		void FindModules()
		{
			// Talkable
			if(gameObject.GetComponent<Actor>())
			{
				talkable = true;
				if(allowedActions == null || !allowedActions.Contains(ActorActions.Talk))
					allowedActions.Add(ActorActions.Talk);
			}else
			{
				// Talk is removed only if talkable was set, so an entry added by hand without an
				// Actor stays.
				if(talkable && allowedActions.Contains(ActorActions.Talk))
					allowedActions.Remove(ActorActions.Talk);
				talkable = false;
			}
			
			// Examinables
			if(gameObject.GetComponent<Examinable>())
			{
				examinable = true;
				if(allowedActions == null || !allowedActions.Contains(ActorActions.Examine))
					allowedActions.Add(ActorActions.Examine);
			}
			else
			{
				if(examinable && allowedActions.Contains(ActorActions.Examine))
					allowedActions.Remove(ActorActions.Examine);
				examinable = false;
			}
			
			// Openables
			if(gameObject.GetComponent<Openable>())
			{
				openable = true;
				if(allowedActions == null || !allowedActions.Contains(ActorActions.Open))
					allowedActions.Add(ActorActions.Open);
			}
			else
			{
				if(allowedActions.Contains(ActorActions.Open))
					allowedActions.Remove(ActorActions.Open);
				openable = false;
			}
			
			// Useables
			if(gameObject.GetComponent<Usable>())
			{
				usable = true;
				if(allowedActions == null || !allowedActions.Contains(ActorActions.Use))
					allowedActions.Add(ActorActions.Use);
			}else
			{
				if(usable && allowedActions.Contains(ActorActions.Use))
					allowedActions.Remove(ActorActions.Use);
				usable = false;
			}
			// Exit
			if(GetComponent<Exit>())
			{
				// An exit that also has an Openable is allowed only while that Openable is in the
				// Open state. With no Openable, the exit is always allowed.
				if(gameObject.GetComponent<Openable>() != null)
				{
					if(gameObject.GetComponent<Openable>().State == OpenableStates.Open)
					{
						exit = true;
						if(allowedActions == null || !allowedActions.Contains(ActorActions.Exit))
							allowedActions.Add(ActorActions.Exit);
					} else
					{
						if(exit && allowedActions.Contains(ActorActions.Exit))
							allowedActions.Remove(ActorActions.Exit);
						exit = false;
					}
				} else 
				{
					if(allowedActions == null || !allowedActions.Contains(ActorActions.Exit))
						allowedActions.Add(ActorActions.Exit);
					exit = true;
				}
			} else
			{
				if(exit && allowedActions.Contains(ActorActions.Exit))
					allowedActions.Remove(ActorActions.Exit);
				exit = false;
			}
			
			// Lockable
			if(gameObject.GetComponent<Lockable>() != null)
				lockable = true;
			else
				lockable = false;
			// Take/Combine
			if(gameObject.GetComponent<VELRALIX_Item>())
			{
			
				// An item in the inventory offers Combine and not Take; an item still in the scene
				// offers Take and not Combine.
				if(gameObject.GetComponent<VELRALIX_Item>().IsInInventory())
				{
					combinable = true;
					takeable = false;
					if(allowedActions == null || !allowedActions.Contains(ActorActions.Combine))
						allowedActions.Add(ActorActions.Combine);
					if(allowedActions.Contains(ActorActions.Take))
						allowedActions.Remove(ActorActions.Take);
				}
				if(! gameObject.GetComponent<VELRALIX_Item>().IsInInventory())
				{
					takeable = true;
					combinable = false;
					if(allowedActions == null || !allowedActions.Contains(ActorActions.Take))
						allowedActions.Add(ActorActions.Take);
					if(allowedActions.Contains(ActorActions.Combine))
						allowedActions.Remove(ActorActions.Combine);
				}
			}else
			{
				// Without an item component, Take and Combine are removed only if their flags were
				// set.
				if(takeable && allowedActions.Contains(ActorActions.Take))
						allowedActions.Remove(ActorActions.Take);
				if(combinable && allowedActions.Contains(ActorActions.Combine))
						allowedActions.Remove(ActorActions.Combine);
				combinable = false;
				takeable = false;
			}
			//Container
			if(gameObject.GetComponent<VELRALIX_OpenableContainer>())
				container = true;
				else
				container = false;
	    }
		
	    public int GetLayerOrder()
	    {
	        if(GetComponent<SpriteRenderer>() != null)
	            return GetComponent<SpriteRenderer>().sortingOrder;
	        return 0;
	    }
	    
	    public string getFriendlyName(){
	    	return friendlyName;
	    }
	    
	    public string getName(){
	    	return Name;
	    }
	}

}
