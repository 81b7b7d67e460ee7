/*
 * Scene-wide settings edited in the inspector: layer masks, placeholder strings that speech text
 * substitutes, pools of stock lines, and speech audio. It also holds per-action button sprites and
 * name-keyed tables for objects, actors, emotions and portraits. Other scripts reach it through
 * ii, which finds the first instance in the scene and caches it. The Get methods pick one pool
 * entry at random.
 */
using Vexe.Rendering;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using UnityEngine;
using System.Collections.Generic;
using VELRALIX;

[DefineCategory ("Layers", 2  , "wallLayer", "ObjectsLayer" , "unWalkableMask" , "walkableMask" , "InteractiveLayer" , "NonInteractiveLayer" , "HiddenLayer")]
[DefineCategory ("Variables")]
public class VELRALIX_Defaults : BaseBehaviour {

    public LayerMask wallLayer, walkableMask, unWalkableMask;

	/// <summary>
	/// Controls passes this mask to Physics2D.OverlapPoint, so only colliders on these layers get
	/// hover text and clicks.
	/// </summary>
	public LayerMask InteractiveLayer; 

	public LayerMask NonInteractiveLayer;

	public LayerMask HiddenLayer;

	#region Syntax variables
	/// <summary>
	/// Placeholder tokens; the getters further down return them unchanged.
	/// </summary>
	[Category("Variables")]
	[Show]public string FocusedObjNameVariable;
	[Category("Variables")]
	[Show]
	[Comment ("A combination of characters that will be replaced by the focused object friendly name whenever used in player speech.", true)]
	public string FocusedObjFriendlyNameVariable;
	[Category("Variables")]
	[Show]
	[Comment ("Variable for getting the word's article. Usefull for other languages. (Spanish: la, los, el etc)", true)]
	public string FocusedObjArticleVariable;
	[Category("Variables")]
	[Show]
	[Comment (" A combination of characters that will be replaced by the inventory selected object friendly name whenever used in player speech.", true)]
	public string SelectedObjNameVariable;
	[Category("Variables")]
	[Show]
	[Comment ("A combination of characters that will be replaced by the inventory selected object friendly name whenever used in player speech.", true)]
	public string SelectedObjFriendlyNameVariable;

	[Category("Variables")]
	[Show]
	[Comment ("A combination of characters that will toggle closeups.", true)]
	public string ActorCloseUp;

	[Category("Variables")]
	[Show]
	[Comment ("The state of the Openable Module (Open, Close, Locked) ", true)]
	public string OpenableState;
	#endregion

	#region default speech
	/// <summary>
	/// Pools read by the matching Get methods below, each entry chosen with equal chance.
	/// </summary>
	[Display(Seq.Height)] public string[] ExamineDefaults;
	[Display(Seq.Height)] public string[] LockedDefaults;
	[Display (Seq.Height)] public string[] OpenDefaults;
	[Display (Seq.Height)] public string[] CloseDefaults;
	[Display(Seq.Height)] public string[] UnlockDefaults;
	[Display(Seq.Height)] public string[] ContainerAutoItemText;
	[Display(Seq.Height)] public string[] ContainerDefaults;
	[Display(Seq.Height)] public string[] UsableDefaults;
	[Display(Seq.Height)] public string[] UnusableDefaults;
    
    /// <summary>
    /// Looked up by GetActionUIButtonSprite.
    /// </summary>
    public UIButtonsSpritesDict UIButtonsSprites;


    [System.Serializable] public struct UISpriteAnimations
    {
        public Sprite idle, frame1, clicked;
    }

    [System.Serializable] public class UIButtonsSpritesDict : SerializableDictionary<ActorActions, UISpriteAnimations> { }

    /// <summary>
    /// Pools read by GetRandomMaleSpeechAudio and GetRandomFemaleSpeechAudio.
    /// </summary>
    public List<AudioClip> defaultMaleSpeechAudio;
    public List<AudioClip> defaultFemaleSpeechAudio;

	[System.Serializable] public class AudioDefaultsDict : SerializableDictionary<string, AudioClip>{}
	[Display (Dict.Expanded)]public AudioDefaultsDict audioDefaults;


    #endregion

	[System.Serializable] public class InteractiveObjectDict : SerializableDictionary<string, BaseObject>{}
    [Comment("Map an object with its string name which will be used to link the object comming from the dialogger system export or any speech", true)]
	[Display (Dict.Expanded)]public InteractiveObjectDict interactiveObjects;

	[System.Serializable] public class DialoggerActorsDict : SerializableDictionary<string, Actor>{}
    [Display(Dict.Expanded)]
    [Comment("Map an actor with its string name which will be used to link the actor comming from the dialogger system export", true)]
    public DialoggerActorsDict DialoggerActors;

    [System.Serializable] public class ActorEmotionDict : SerializableDictionary<ActorEmotions, int>{}

    [Display(Dict.Expanded)]public ActorEmotionDict ActorEmotionAnimatorID;


    [System.Serializable] public class UserPortraitsDict : SerializableDictionary<string, Sprite>{}
    [Display(Dict.Expanded)]
    [Comment("Map username with portrait, it will be used on tweets, datalogs and quests", true)]
    public UserPortraitsDict UserPortraits;

    /// <summary>
    /// Cached after the first lookup; while no instance exists it stays null, so each access
    /// searches again.
    /// </summary>
    private static VELRALIX_Defaults _ii = null;
	public static VELRALIX_Defaults ii
	{
		get
		{
			if (_ii == null)
				_ii = (VELRALIX_Defaults)FindObjectOfType(typeof(VELRALIX_Defaults));
				
			return _ii;
		}
	}

	#region methods and functions

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Count-1.
	/// An empty list gives Random.Range(0, 0) = 0 and the index throws. The same holds for each Get
	/// below that picks from an array.
	/// </summary>
	public AudioClip GetRandomMaleSpeechAudio(){

		//randomize
		int randomIndex = Random.Range(0, defaultMaleSpeechAudio.Count);

		return defaultMaleSpeechAudio[randomIndex];
	}

	public AudioClip GetRandomFemaleSpeechAudio(){

		//randomize
		int randomIndex = Random.Range(0, defaultFemaleSpeechAudio.Count);

		return defaultFemaleSpeechAudio[randomIndex];
	}

	public string GetUnUsableDefaults(){

		//randomize
		int randomIndex = Random.Range(0, UnusableDefaults.Length);

		return UnusableDefaults[randomIndex];
	}

	public string GetLockedDefaults(){

		//randomize
		int randomIndex = Random.Range(0, LockedDefaults.Length);

		return LockedDefaults[randomIndex];
	}


	public string GetUnlockDefaults(){

		//randomize
		int randomIndex = Random.Range(0, UnlockDefaults.Length);


		return UnlockDefaults[randomIndex];

	}
    public string GetCloseDefaults()
    {

		//randomize
		int randomIndex = Random.Range(0, CloseDefaults.Length);


		return CloseDefaults[randomIndex];
    }
	public string GetOpenDefaults(){

		//randomize
		int randomIndex = Random.Range(0, OpenDefaults.Length);

		return OpenDefaults[randomIndex];

	}
    public string GetExamineDefaults()
    {
		//randomize
		int randomIndex = Random.Range(0, ExamineDefaults.Length);
		return ExamineDefaults[randomIndex];
    }

    public string GetContainerAutoItemText(){

		//randomize
		int randomIndex = Random.Range(0, ContainerAutoItemText.Length);


		return ContainerAutoItemText[randomIndex];
    }
	public string GetContainerDefaults(){

		//randomize
		int randomIndex = Random.Range(0, ContainerDefaults.Length);


		return ContainerDefaults[randomIndex];
	}

	/// <summary>
	/// Return the placeholder tokens as set in the inspector.
	/// </summary>
	public string GetFocusedObjectFriendlyNameVariables(){

		return FocusedObjFriendlyNameVariable;

	}       
	public string GetFocusedObjectNameVariables(){

		return FocusedObjNameVariable;

	}

	public string GetFocusedObjectArticleVariables(){

		return FocusedObjArticleVariable;

	}

	public string GetSelectedObjectNameVariables(){

		return SelectedObjNameVariable;

	}

	public string GetSelectedObjectFriendlyNameVariables(){

		return SelectedObjFriendlyNameVariable;

	}

    /// <summary>
    /// A missing action is not an error: the TryGetValue result is ignored and the out value is
    /// returned, which for a standard dictionary is the default struct with all three sprites null.
    /// </summary>
    public UISpriteAnimations GetActionUIButtonSprite(ActorActions action)
    {
        UISpriteAnimations sprite;
        UIButtonsSprites.TryGetValue(action, out sprite);
        return sprite;
    }

	#endregion

}
