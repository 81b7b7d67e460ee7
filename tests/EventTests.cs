/*
 * Exercises speech commands, rooms, cameras, cutscenes and game events in a loaded scene by
 * starting them and asserting the state they leave. Run lets a test block on a coroutine. It
 * starts the routine on CutsceneController.ii and then starts a second coroutine, Wait, which
 * yields on the first and raises a flag. RunUntil then polls that flag within a time limit. Camera
 * positions are compared with Vector2Comparer, which treats points less than 0.01 apart as equal.
 * Several tests run the same event object twice to show that it resets and can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VELRALIX;
using VELRALIX.Cutscenes;
using Xunit;

/// <summary>
/// Speech commands, rooms, the cameras, cutscenes, game events, JukeBox, SetParam and
/// VELRALIX_Dialogue2.
/// </summary>
public class EventTests : SceneTest
{
    /// <summary>
    /// The default limit of 20 bounds how long RunUntil waits for the routine to end.
    /// </summary>
    static void Run(IEnumerator routine, float seconds = 20)
    {
        var co = CutsceneController.ii.StartCoroutine(routine);
        bool done = false;
        CutsceneController.ii.StartCoroutine(Wait(co, () => done = true));
        RunUntil(() => done, seconds);
    }

    static IEnumerator Wait(Coroutine co, System.Action then)
    {
        // Yielding a Coroutine in Unity resumes only after that coroutine has finished, so then
        // runs once the routine is over.
        yield return co;
        then();
    }

    [Fact]
    public void InlineCommandsRunBeforeTheirBubbleAndAWrongCountStopsTheRest()
    {
        var cam = CutsceneCamera.ii.cam;
        // Puts the cutscene camera at z -10. The final position check expects the Poster's
        // position with this same -10 offset.
        cam.transform.position = new Vector3(0, 0, -10);
        InCommaDecimalCulture(() =>
        {
            // The tags at the start of each line run before that line's bubble. So FadedOut is
            // already true when "Dark." is read, and the camera has already zoomed when "Zoomed."
            // is read.
            Player.Say("<FadeOut(50)>Dark.\n<FadeIn(50)><Zoom(0.5,0.05)>Zoomed.\n<ClosingOn(Poster,0.5)>Close.");
            Assert.Equal("Dark.", NextLine(Player));
            Assert.True(VELRALIX_CameraEffects.ii.FadedOut);
            Assert.Equal("Zoomed.", NextLine(Player));
            Assert.True(VELRALIX_CameraEffects.ii.FadedIn);
            Assert.True(cam.orthographicSize < Camera.main.orthographicSize);
            Assert.Equal("Close.", NextLine(Player));
        });
        // The int argument is xUnit's decimal precision, so the size must match 1.25 to three
        // places.
        Assert.Equal(1.25f, cam.orthographicSize, 3);
        Assert.Equal(Get<Transform>("Poster").position + new Vector3(0, 0, -10), cam.transform.position);

        Player.Say("<Default()><PanTo(Npc,fast)>Panned.");
        Assert.Equal("Panned.", NextLine(Player));
        Assert.Equal((Vector2)Get<Transform>("Npc").position, (Vector2)cam.transform.position, new Vector2Comparer());

        Player.Say("<PanCloseOn(Poster,fast,1)>Close again.");
        Assert.Equal("Close again.", NextLine(Player));
        Assert.Equal((Vector2)Get<Transform>("Poster").position, (Vector2)cam.transform.position, new Vector2Comparer());
        Assert.Equal(1.75f, cam.orthographicSize, 2);

        // FadeOut given two arguments logs the parameter-count message. The test name says the
        // rest of the line's commands are then skipped, and FadedIn stays true from the earlier
        // FadeIn(50).
        Player.Say("<FadeOut(1,2)><FadeIn(50)>Still dark.");
        Assert.Equal("Still dark.", NextLine(Player));
        Assert.Contains(logs, l => l.Contains("Incorrect Number of parameters forFadeOut"));
        Assert.True(VELRALIX_CameraEffects.ii.FadedIn);
    }

    [Fact]
    public void EmotionTagsSetTheFaceAndAnimatedTextOffWaitsTheReadingTime()
    {
        var head = Player.headAnimator;
        Player.Say("[happy] Great!");
        // [happy] at the start of the line sets Emotion to 1 while the line is spoken, and the
        // value is back to 0 once talking ends.
        RunUntil(() => Player.speechTextUI.text != "", 5, false);
        Assert.Equal(1, head.GetInteger("Emotion"));
        NextLine(Player);
        RunUntil(() => !Player.TALKING, 5, false);
        Assert.Equal(0, head.GetInteger("Emotion"));
        // A trailing tag is removed from the shown text, and it sets Emotion to 2 after the text
        // appears.
        Player.Say("Oh no [sad]");
        Assert.Equal("Oh no", NextLine(Player));
        Host.RunSeconds(0.5f);
        Assert.Equal(2, head.GetInteger("Emotion"));

        // With animateText off, each line is shown whole. The six-word first line is still showing
        // after one frame and has been replaced by "Seven" 2.1 seconds later. Talking is over 1.1
        // seconds after that.
        Player.animateText = false;
        Player.Say("One two three four five six\nSeven");
        Host.Frame();
        Assert.Equal("One two three four five six", Player.speechTextUI.text);
        Host.RunSeconds(2.1f);
        Assert.Equal("Seven", Player.speechTextUI.text);
        Host.RunSeconds(1.1f);
        Assert.False(Player.TALKING);
    }

    [Fact]
    public void LoadRoomMovesThePlayerAndACinematicRoomRunsItsEventsWhenItLoads()
    {
        var room2 = Get<Room>("Room2");
        // The player's room changes at once: the player is the current room's actor and is gone
        // from Room1's list. The active room and the fade finish later, which is why RunUntil is
        // needed.
        RoomManager.ii.LoadRoom(room2);
        Assert.Same(room2, Player.CurrentRoom);
        Assert.DoesNotContain(Player, Get<Room>("Room1").ActorsInRoom);
        RunUntil(() => RoomManager.ii.activeRoom == room2 && VELRALIX_CameraEffects.ii.FadedIn);
        Assert.Same(room2.GetComponentInChildren<VELRALIX_Grid>(), WalkableArea.ii.grid);

        var cinematic = Get<Room>("CinematicRoom");
        RoomManager.ii.LoadRoom(cinematic);
        RunUntil(() => GameObject.Find("CinematicProp") != null);
        // Entering the cinematic room swaps the player's speech UI for the room manager's
        // cinematic one and hides the body sprite.
        Assert.Same(RoomManager.ii.CinematicRoomActorSpeechUI, Player.speechTextUI);
        Assert.False(Player.bodySpriteRenderer.enabled);
    }

    [Fact]
    public void OnlyTheCutsceneCamerasOwnerCanCloseIt()
    {
        var camera = CutsceneCamera.ii;
        // The first Enable sets the owner. Disable("second") only logs the permission message and
        // leaves the camera on and CUTSCENE set. Disable("first") then closes the camera and
        // brings back the inventory canvas.
        camera.Enable("first");
        camera.Enable("second");
        camera.Disable("second");
        Assert.True(camera.cam.enabled);
        Assert.True(VELRALIX_GameState.ii.CUTSCENE);
        Assert.Contains(logs, l => l.Contains("only first has permission"));
        camera.Disable("first");
        Assert.False(camera.cam.enabled);
        Assert.True(Inventory.ii.inventoryCanvas.enabled);
        // -8.89 is -5 × 1920/1080, the half-width at a 16:9 aspect when the half-height is 5.
        Assert.Equal(new Vector2(-8.89f, -5), Camera.main.BoundsMin(), new Vector2Comparer());
    }

    class Vector2Comparer : IEqualityComparer<Vector2>
    {
        public bool Equals(Vector2 a, Vector2 b) { return Vector2.Distance(a, b) < 0.01f; }
        /// <summary>
        /// Every vector hashes to 0, so only Equals decides. xUnit's Assert.Equal with a comparer
        /// calls Equals.
        /// </summary>
        public int GetHashCode(Vector2 v) { return 0; }
    }

    [Fact]
    public void CameraBoundKeepsTheCloseUpCameraInsideItsMap()
    {
        var closeUp = Get<Camera>("PlayerCloseUp");
        closeUp.orthographicSize = 2;
        closeUp.transform.position = new Vector3(20, 20);
        Host.Frame();
        // Moved far out at size 2, the camera is pulled back inside the bounds. x = 8.9 -
        // 2·1920/1080 ≈ 5.34 puts its right edge at 8.9, and y = 3 puts its top edge at 5. A size
        // of 9 is then clamped to 5.
        Assert.Equal(new Vector2(8.9f - 2 * 1920f / 1080, 3), (Vector2)closeUp.transform.position, new Vector2Comparer());
        closeUp.orthographicSize = 9;
        Host.Frame();
        Assert.Equal(5, closeUp.orthographicSize);

        var flipped = Get<VELRALIX_CloseUpCam>("PlayerCloseUp");
        // Show enables the close-up camera and points the player's speech UI at its text. Hide
        // points the UI back at the main-camera text.
        flipped.Show();
        Assert.True(flipped.cam.enabled);
        Assert.Same(flipped.closeUpText, Player.speechTextUI);
        flipped.Hide();
        Assert.Same(Player.mainCamSpeechTextUI, Player.speechTextUI);
    }

    [Fact]
    public void TheRadiosCutSceneSaysItsLinesInOrderAndResets()
    {
        Act("Radio", ActorActions.Use);
        Assert.Equal("Is this thing on?", NextLine(Player));
        RunUntil(() => Player.speechTextUI == Player.closeUpCamSpeechTextUI, 5, false);
        Assert.True(Player.CloseUpCamera.cam.enabled);
        Assert.Equal("Up close.", NextLine(Player));
        Assert.Equal("Done.", NextLine(Player));
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Assert.False(Player.CloseUpCamera.cam.enabled);
        // After the radio's cut scene, hasRun and isDone are set and every action's started and
        // ended flags are cleared, so the scene can run again.
        var scene = (CutScene)Get<VELRALIX.Usables.OnOffSwitch>("Radio").afterActionEvents[0];
        Assert.True(scene.hasRun && scene.isDone);
        Assert.All(scene.Actions, a => Assert.False(a.started || a.ended));
        Assert.False(CutsceneCamera.ii.cam.enabled);
    }

    [Fact]
    public void TheCutscenePlaysItsActionsInOrderAndTheCombinedOneEndsAfterAllOfThem()
    {
        var cutscene = Get<Cutscene>("NpcCutscene");
        var actions = cutscene.cutsceneActions;
        // Slot 2 holds the combined action. Begin starts action 0 at once. "Together one" must be
        // logged right after "Hello from the cutscene", with the Npc within 0.5 of (3, -2.5).
        var combined = (CutsceneAction_CombinedCutscene)actions[2];
        cutscene.Begin();
        Assert.True(actions[0].started);
        Assert.False(actions[1].ended);
        RunUntil(() => logs.Contains("Log: Together one"));
        Assert.True(actions[0].ended);
        Assert.Equal(logs.IndexOf("Log: Hello from the cutscene") + 1, logs.IndexOf("Log: Together one"));
        Assert.True(Vector2.Distance(new Vector2(3, -2.5f), Get<Transform>("Npc").position) < 0.5f);
        Host.RunSeconds(0.6f);
        // 0.6 seconds later the combined action's first sub-action has ended but the combined
        // action itself has not.
        Assert.True(combined.combinedActions[0].ended);
        Assert.False(combined.ended);
        RunUntil(() => cutscene.HasRunOnce());
        // Once the cutscene has run, every action's ended flag is cleared again.
        Assert.All(actions, a => Assert.False(a.ended));

        // DeleteAction and ActionToAdd are non-public, so they are reached through reflection.
        // Deleting index 1 leaves a null in that slot rather than shrinking the list.
        var delete = typeof(CutsceneAction_CombinedCutscene).GetMethod("DeleteAction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        delete.Invoke(combined, new object[] { combined.combinedActions[1], 1 });
        Assert.Null(combined.combinedActions[1]);
        var field = typeof(CutsceneAction_CombinedCutscene).GetField("ActionToAdd", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        field.SetValue(combined, CutsceneActionsList.DebugLog);
        // Pads the list to length 3 so that AddAction can fill index 2. The new action is a
        // DebugLog parented under the combined action's transform.
        combined.combinedActions.Add(null);
        combined.AddAction(null, 2);
        var added = combined.combinedActions[2];
        Assert.IsType<CutsceneAction_DebugLog>(added);
        Assert.Same(combined.transform, added.transform.parent);
        delete.Invoke(combined, new object[] { added, 2 });
        Assert.Null(combined.combinedActions[2]);
        // No frame runs between the delete and this check, yet no child may remain.
        Assert.Equal(0, combined.transform.childCount);
    }

    [Fact]
    public void TheLeversEventsCutToTheCinematicRoomAndDoWhatTheySay()
    {
        EnterRoom2();
        var crate = Get<Transform>("Crate");
        var npc = Get<NPC>("Npc");
        // Pushes the main camera 10 units back in z. After the events it must return to Room2's x
        // and y with z still -10.
        Camera.main.transform.position += new Vector3(0, 0, -10);
        Act("Lever", ActorActions.Use);
        RunUntil(() => GameObject.Find("CinematicProp") != null);
        Assert.Equal(Get<Transform>("CinematicRoom").position, Camera.main.transform.position);
        RunUntil(() => (Vector2)Camera.main.transform.position == (Vector2)Get<Transform>("Room2").position);
        Assert.Equal(-10, Camera.main.transform.position.z);
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Assert.False(crate.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(Get<Transform>("CrateSpot").position, crate.position);
        Assert.False(npc.headSpriteRenderer.enabled);
        Assert.Equal("Started", QuestManager.ii.GetQuest("OpenTheChest").State);
        Assert.True(Vector2.Distance(Player.transform.position, crate.GetComponent<InteractiveObject>().SweetSpot) < 0.5f);
        Assert.True(VELRALIX_CameraEffects.ii.FadedIn);
    }

    [Fact]
    public void CameraEventsSimultaneousEventsAndMoveToRoom()
    {
        var cam = CutsceneCamera.ii.cam;
        var poster = Get<InteractiveObject>("Poster");
        var move = new CameraMove { to = poster, Speed = 2, PingPong = true };
        var wait = new Wait { time = 1 };
        var inner = new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { move } };
        // The inner group nests a ping-pong CameraMove. The Wait of 1 makes each run of the group
        // last at least one second. The loop runs the same objects twice to show they reset.
        var group = new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { inner, wait, new FadeOut { fadeTime = 50 } } };
        for (int run = 0; run < 2; run++)
        {
            float start = Time.time;
            Run(group.IExecute());
            Assert.True(move.isDone && wait.isDone);
            Assert.True(Time.time - start >= 1);
        }
        // Because of PingPong, the cutscene camera ends back at the main camera's x and y.
        Assert.Equal(Camera.main.transform.position, (Vector2)cam.transform.position, new Vector2Comparer());
        Assert.True(VELRALIX_CameraEffects.ii.FadedOut);
        Run(new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { new FadeIn { fadeTime = 50 } } }.IExecute());
        Assert.True(VELRALIX_CameraEffects.ii.FadedIn);

        var shake = new CameraShake { shakeTime = 0.5f, shakeAmount = 1 };
        var before = cam.transform.position + new Vector3(0, 0, -10);
        cam.transform.position = before;
        CutsceneController.ii.StartCoroutine(shake.IExecute());
        Host.RunSeconds(0.2f);
        // During the shake the position differs from the start but z stays at -10. When the shake
        // is done the camera is back exactly where it started.
        Assert.NotEqual(before, cam.transform.position);
        Assert.Equal(-10, cam.transform.position.z);
        RunUntil(() => shake.isDone, 1);
        Assert.Equal(before, cam.transform.position);
        var childCamera = new GameObject("ChildCamera").AddComponent<Camera>();
        childCamera.transform.SetParent(Player.transform);
        childCamera.transform.localPosition = new Vector3(0, 1, -10);
        var home = childCamera.transform.position;
        // The shaken camera is a child of the player, so the check is on its world position
        // returning to home.
        Run(new CameraShake { CameraToShake = childCamera, shakeTime = 0.2f }.IExecute());
        Assert.Equal(home, childCamera.transform.position);

        var closeOn = new CloseOn { Object = poster, zoomType = CloseOn.ZoomType.ZoomIn, waitTime = 0.5f };
        Run(closeOn.IExecute());
        float zoomStart = Time.time;
        // The second run of the same CloseOn must still take at least waitTime and end at size
        // 0.75, centred on the poster at z -10.
        Run(closeOn.IExecute());
        Assert.True(Time.time - zoomStart >= 0.5f);
        Assert.Equal(0.75f, cam.orthographicSize, 2);
        Assert.Equal(poster.transform.position + new Vector3(0, 0, -10), cam.transform.position);
        // ZoomOut restores the main camera's size and position on the cutscene camera.
        Run(new CloseOn { Object = poster, zoomType = CloseOn.ZoomType.ZoomOut }.IExecute());
        Assert.Equal(Camera.main.orthographicSize, cam.orthographicSize);
        Assert.Equal(Camera.main.transform.position, cam.transform.position);
        // With specifyCordinates set, the move uses FromV2 and ToV2 instead of objects and ends at
        // (3, 2).
        Run(new CameraMove { specifyCordinates = true, FromV2 = new Vector2(1, 1), ToV2 = new Vector2(3, 2) }.IExecute());
        Assert.Equal(new Vector2(3, 2), (Vector2)cam.transform.position, new Vector2Comparer());

        var npc = Get<NPC>("Npc");
        // hideHead alone leaves the scale at one.
        Run(new ActorVisibility { actor = npc, hideHead = true }.IExecute());
        Assert.Equal(Vector3.one, npc.transform.localScale);
        var grow = new ActorVisibility { actor = npc, zoom = 2 };
        Run(grow.IExecute());
        // Running zoom 2 twice still gives a scale of 2, not 4, so zoom sets the scale rather than
        // multiplying it.
        Run(grow.IExecute());
        Assert.Equal(new Vector3(2, 2, 2), npc.transform.localScale);
        var playerStart = Player.transform.position;
        var door = Get<InteractiveObject>("Door");
        // Only the given actor walks to the door's SweetSpot, and the player's position must stay
        // unchanged.
        Run(new MoveToObject { actor = npc, Object = door, callerAction = Get<Examinable>("Poster") }.IExecute());
        Assert.True(Vector2.Distance(npc.transform.position, door.SweetSpot) < 0.5f);
        Assert.Equal(playerStart, Player.transform.position);

        var renderer = Get<SpriteRenderer>("Crate");
        Run(new SpriteRendererVisibility { spriteRenderer = renderer, enable = false }.IExecute());
        Assert.False(renderer.enabled);
        Run(new SpriteRendererVisibility { spriteRenderer = renderer, enable = true }.IExecute());
        Assert.True(renderer.enabled);
        var spot = Get<Transform>("CrateSpot");
        var moveCrate = new MoveGameObjectTo { gameObject = renderer.gameObject, endPosition = spot, movementSpeed = 5 };
        Run(moveCrate.IExecute());
        renderer.transform.position = new Vector3(0, -2);
        // The same MoveGameObjectTo is run again after the crate is moved away, and it must still
        // end exactly on CrateSpot.
        Run(moveCrate.IExecute());
        Assert.Equal(spot.position, renderer.transform.position);
        Run(new GameObjectVisibility { gameObject = renderer.gameObject, enable = false }.IExecute());
        Assert.False(renderer.gameObject.activeSelf);

        // MoveToRoom inside a simultaneous group changes both the active room and the player's
        // room to BarRoom.
        Run(new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { new MoveToRoom { targetExit = Get<Exit>("BarEntrance"), fadeTime = 10 } } }.IExecute());
        Assert.Same(Get<Room>("BarRoom"), RoomManager.ii.activeRoom);
        Assert.Same(Get<Room>("BarRoom"), Player.CurrentRoom);
    }

    [Fact]
    public void TheEntryOpenCloseObjectAndRoomListsRunTheirEvents()
    {
        // The door is opened first and given a frame, so the Exit action can run and the entry
        // events bring the player to EntrySpot.
        Get<Openable>("Door").State = OpenableStates.Open;
        Host.Frame();
        Act("Door", ActorActions.Exit);
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Assert.True(Vector2.Distance(Player.transform.position, Get<Transform>("EntrySpot").position) < 0.5f);

        // The first Open runs the open list, which says "Nothing inside." and completes the quest.
        // The second runs the close list, which says "Shut again."
        Act("Chest", ActorActions.Open);
        Assert.Equal("Nothing inside.", NextLine(Player));
        Assert.Equal("Completed", QuestManager.ii.GetQuest("OpenTheChest").State);
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Act("Chest", ActorActions.Open);
        Assert.Equal("Shut again.", NextLine(Player));
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);

        // Room.Load and Room.Execute are called by name on CinematicRoom. The player must end in
        // Room1, exactly on the Door's SweetSpot.
        Commands.Call("CinematicRoom", "Room.Load");
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Commands.Call("CinematicRoom", "Room.Execute");
        var room1 = Get<Room>("Room1");
        RunUntil(() => RoomManager.ii.activeRoom == room1 && !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Assert.Same(room1, Player.CurrentRoom);
        Assert.Equal(Get<InteractiveObject>("Door").SweetSpot, (Vector2)Player.transform.position);
    }

    [Fact]
    public void TheJukeBoxWrapsToTheFirstClip()
    {
        var jukeBox = Get<JukeBox>("JukeBox");
        // The expected clip changes after 2, 3 and 4 seconds in turn, and after the third clip it
        // wraps back to index 0.
        Assert.Same(jukeBox.musicCollection[0], jukeBox.audioSource.clip);
        Host.RunSeconds(2);
        Assert.Same(jukeBox.musicCollection[1], jukeBox.audioSource.clip);
        Host.RunSeconds(3);
        Assert.Same(jukeBox.musicCollection[2], jukeBox.audioSource.clip);
        Host.RunSeconds(4);
        Assert.Same(jukeBox.musicCollection[0], jukeBox.audioSource.clip);
    }

    [Fact]
    public void SetParamAndAnimateFollowTheAnimatorState()
    {
        var animator = Get<Animator>("Lamp");
        var setParam = ScriptableObject.CreateInstance<SetParam>();
        setParam.parameter = "Done";
        setParam.state = true;
        // Animate sets the "On" trigger and does not finish until "Done" is true, so "Animate
        // done" is absent after one second.
        var animate = new Animate { animator = animator, trigger = "On", completedCondition = "Done" };
        var together = new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { animate } };
        CutsceneController.ii.StartCoroutine(together.IExecute());
        Host.RunSeconds(1);
        Assert.True(animator.GetBool("On"));
        Assert.DoesNotContain("Log: Animate done", logs);
        // OnStateEnter sets "Done" to the state value true, which lets Animate and its group
        // finish. OnStateExit leaves "Done" false.
        setParam.OnStateEnter(animator, new AnimatorStateInfo(), 0);
        RunUntil(() => logs.Contains("Log: Animate done"), 2);
        RunUntil(() => together.isDone, 2);
        setParam.OnStateExit(animator, new AnimatorStateInfo(), 0);
        Assert.False(animator.GetBool("Done"));
    }

    [Fact]
    public void Dialogue2PlaysItsNodesInOrder()
    {
        // This line is logged while the scene starts, before the test does anything.
        Assert.Contains("Log: Thanks, it's good to be here.", logs);
        Commands.Call("Dialogue2", "VELRALIX_Dialogue2.TEST");
        Assert.Equal("Anybody here?", NextLine(Player));
        Assert.Equal("Just me.", NextLine(Get<NPC>("Npc")));
        // When TEST finishes, the cutscene camera turns off and CUTSCENE is cleared.
        RunUntil(() => !CutsceneCamera.ii.cam.enabled, 3);
        Assert.False(VELRALIX_GameState.ii.CUTSCENE);

        var dialogue = Get<VELRALIX_Dialogue2>("Dialogue2");
        dialogue.DialogList.Insert(0, new VELRALIX_Dialogue2.VELRALIX_Dialogue_SayNode { Actor = Get<NPC>("Npc"), Speech = "Still me." });
        // Making the inserted node active lets the next TEST call start from "Still me.".
        dialogue.SetActiveNode(dialogue.DialogList[0]);
        Commands.Call("Dialogue2", "VELRALIX_Dialogue2.TEST");
        Assert.Equal("Still me.", NextLine(Get<NPC>("Npc")));
    }
}
