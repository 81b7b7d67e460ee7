/*
 * Runs a dating loop with one NPC. Each round, the current date walks out to a queue spot, a new
 * look and dialog are drawn from the remaining pool, and she walks back to the table. LoseLady
 * shrinks the pool, and if the pool is empty at the start of a round the lose cutscene plays.
 * WinGame moves both characters into a win room instead. The busy flag spans a whole round, so
 * overlapping NewDate calls are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using VELRALIX;
using Vexe.Runtime.Types;
using System.Collections.Generic;
using UnityEngine.UI;

public class Date : BaseBehaviour
{
	public Transform tableSpot, queueSpot;
	public List<string> ladyCollection;
	public SpriteRenderer sRenderer;
	public string baseSpriteName, dialogName;
	public List<TextAsset> dialogCollection;
	public  Canvas loseCanvas,winCanvas,instructionsCanvas;
	public GameObject CarlGO;
	public Text dateCounter;
	public Exit loseTargetExit,winTargetDorisExit,winTargetCarlExit;
	public float movementSpeed;
	/// <summary>
	/// Set for the length of INewDate and left set after the lose path, so NewDate does nothing
	/// once the game is lost.
	/// </summary>
	public bool busy = false;

	public void NewGame() {
		instructionsCanvas.gameObject.SetActive(false);
		NewDate();
	}

	public void Start() 	{
		loseCanvas.gameObject.SetActive(false);
		winCanvas.gameObject.SetActive(false);
	}

	public void LateUpdate() 	{
		// Reskins every frame: whatever frame the animator has set is swapped for the sprite with
		// the same name in the chosen Boxes folder, so all sets must share frame names; with no
		// match the current sprite is kept.
		var sprites = Resources.LoadAll<Sprite>("Boxes/"+ baseSpriteName);
		var spritename = sRenderer.sprite.name;
		var frame = System.Array.Find(sprites,item => item.name == spritename);
		if(frame)	{
			sRenderer.sprite = frame;
		}
	}

	public IEnumerator INewDate() {
		CutsceneCamera.ii.AlignWithMainCamera();
		busy = true;
		yield return StartCoroutine(IWalkOut());
		// With three entries left this reads "Dates Left: 3/5".
		dateCounter.text = "Dates Left: " + ladyCollection.Count.ToString() + "/5";
		if(ladyCollection.Count == 0) {
			yield return StartCoroutine(ILoseGame());
			yield break;
		}
		randomizeSprite();
		randomizeDialog();
		GetComponent<NPC>().SetEmotion(ActorEmotions.normal);
		GetComponent<NPC>().headAnimator.SetTrigger("ChangeState");
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(IWalkIn());
		busy = false;
	}

	public IEnumerator IWalkOut() {
		float timer = 0f;
		Vector2 startPosition = transform.position;
		Vector2 endPosition = queueSpot.position;
		while (timer <= 1) {
			// The timer advances by deltaTime times movementSpeed, so a speed of 2 takes about
			// half a second. Lerp clamps the last overshooting step to the end point, and a speed
			// of 0 never finishes. Assigning the Vector2 back to position sets z to 0.
			timer += Time.deltaTime * movementSpeed;	// variable rate;
			var newPos = Vector2.Lerp (startPosition, endPosition, timer);
			transform.position = newPos;
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator IWalkIn() {
		float timer = 0f;
		Vector2 startPosition = queueSpot.position;
		Vector2 endPosition = tableSpot.position;
		while (timer <= 1) {
			timer += Time.deltaTime * movementSpeed;	// variable rate;
			var newPos = Vector2.Lerp (startPosition, endPosition, timer);
			transform.position = newPos;
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds(0.1f);
	}

	[Show]
	public void NewDate() {
		if(!busy) StartCoroutine(INewDate());
	}

	public void randomizeSprite() {
		// Range with int bounds excludes the upper bound, so any index can come up; INewDate only
		// calls this after checking that the list is not empty.
		var index = UnityEngine.Random.Range(0,ladyCollection.Count);
		baseSpriteName = ladyCollection[index];
	}

	public void setController(RuntimeAnimatorController controller) {
	}

	public IEnumerator ILoseGame() {
		CutsceneCamera.ii.Enable(this);
		var moveToChar = new MoveToRoom();
		moveToChar.actor = VELRALIX_Player.ii;
		moveToChar.targetExit = loseTargetExit;
		moveToChar.fadeTime = 10f;
		yield return StartCoroutine(moveToChar.IExecute());

		CutsceneCamera.ii.Disable(this);
		loseCanvas.gameObject.SetActive(true);
		print("Lose Game");
		yield return new WaitForSeconds(0.01f);
	}

	public IEnumerator IWinGame() {
		CutsceneCamera.ii.AlignWithMainCamera();
		yield return new WaitForSeconds(0.01f);
		CutsceneCamera.ii.Enable(this);
		var fadeout = new FadeOut();
		fadeout.fadeTime = 5f;
		yield return StartCoroutine(fadeout.IExecute());

		// parent date to room
		winTargetDorisExit.room.AddActor(GetComponent<NPC>(), winTargetDorisExit);
		GetComponent<NPC>().headSpriteRenderer.enabled = true;
		//change text settings
		GetComponent<NPC>().speechTextUI = GetComponentInChildren<Text>();
		transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		GetComponentInChildren<Text>().fontSize = 70;


		//move carl as well
		CarlGO.transform.position = winTargetCarlExit.transform.position;
		CarlGO.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		var carltext = CarlGO.GetComponentsInChildren<Text>();
		foreach (var item in carltext)
		{
			item.fontSize = 70;
		}
		//align camera with carl room
		Camera.main.transform.position = winTargetCarlExit.room.transform.position;
		CutsceneCamera.ii.AlignWithMainCamera();
		



		// move gameobj to that room.
		winTargetDorisExit.room.Load();

		var fadein = new FadeIn();
		fadein.fadeTime = 5f;
		yield return StartCoroutine(fadein.IExecute());

		winCanvas.gameObject.SetActive(true);
		print("Win Game");
		yield return new WaitForSeconds(0.01f);
		CutsceneCamera.ii.Enable(false);

	}

	public void LoseLady() {
		// Dropping the current name keeps it out of later draws and lowers the count that INewDate
		// checks.
		ladyCollection.Remove(baseSpriteName);
		print("Lose Lady " + baseSpriteName);
	}

	public void Restart() {
		Application.LoadLevel(Application.loadedLevel);
	}
	public void randomizeDialog() {

		var currentD = GetComponent<VELRALIX_Dialogue>().DialogueText;

		// Picks entry 0 or 1; if it equals the dialog already loaded it moves one up, so 0 becomes
		// 1 and 1 becomes 2, which needs a third entry in the list.
		int rand = UnityEngine.Random.Range(0,2);
		if(dialogCollection[rand] == currentD ) {
			rand +=1;
			
		}
		GetComponent<VELRALIX_Dialogue>().DialogueText = dialogCollection[rand];
		GetComponent<VELRALIX_Dialogue>().LoadDialogResource(GetComponent<VELRALIX_Dialogue>().DialogueText);

	}

	[Show]
	public void WinGame() {
		StartCoroutine(IWinGame());
	}


}
