/*
 * Drives each player verb through the input a player would use. Clicking an object opens the
 * actions popup, PressVerb presses the button at the verb's index in the object's allowed actions,
 * and NextLine reads the speech that follows. Tests wait for PERFORMING_ACTION to clear between
 * verbs, so each verb starts from an idle player. Later tests cover walking, keyboard control,
 * skipping speech and hotspot text, checking positions, flags and the inventory canvas after the
 * clock advances.
 */
using System.Linq;
using UnityEngine;
using VELRALIX;
using Xunit;

/// <summary>
/// The player's verbs, each from input in the demo scene.
/// </summary>
public class VerbTests : SceneTest
{
    [Fact]
    public void ClickOpensThePopupWithOneButtonPerActionAndExamineSaysTheTextsInOrder()
    {
        Commands.Click("Poster", 0);
        Assert.True(ActionsPopup.ii.IsOpen());
        Assert.Equal("Poster", ActionsPopup.ii.Title.text);
        // The poster allows a single action, so only one popup button is active.
        Assert.Equal(1, ActionsPopup.ii.buttons.Count(b => b.gameObject.activeSelf));
        PressVerb(ActorActions.Examine);
        Assert.False(ActionsPopup.ii.IsOpen());
        // The first examine speaks the first text, and a second examine speaks the next one, so
        // texts follow their order.
        Assert.Equal("A poster of the Poster.", NextLine(Player));
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        // Once the action ends, the cutscene camera is off again.
        Assert.False(CutsceneCamera.ii.cam.enabled);
        Act("Poster", ActorActions.Examine);
        Assert.Equal("It's still a poster.", NextLine(Player));

        // Switching to random text, with the defaults off and a one-entry list, makes the spoken
        // line predictable.
        var examinable = Get<Examinable>("Poster");
        examinable.examineBehaviour = Examinable.examineType.RandomText;
        examinable.useRandomDefaultsTexts = false;
        examinable.RandomText = new[] { "Torn at one corner." };
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Act("Poster", ActorActions.Examine);
        Assert.Equal("Torn at one corner.", NextLine(Player));
    }

    [Fact]
    public void UseRunsTheSwitch()
    {
        Act("Switch", ActorActions.Use);
        // The switch's use handler can be observed only through its log line.
        RunUntil(() => logs.Contains("Log: On Off Switch"));
    }

    [Fact]
    public void ALockedDoorStaysLockedAndRunsItsLockedEvents()
    {
        // Opening a locked door speaks the refusal, keeps the door locked and offers no Exit
        // action.
        Act("Door", ActorActions.Open);
        Assert.Equal("It won't open.", NextLine(Player));
        Assert.Equal(OpenableStates.Locked, Get<Openable>("Door").State);
        Assert.DoesNotContain(ActorActions.Exit, Get<InteractiveObject>("Door").allowedActions);
    }

    [Fact]
    public void TakePutsTheKeyInTheFirstSlotAndAFullInventoryRefuses()
    {
        // Taking the key speaks the take line and then puts the key in slot 0 with its inventory
        // sprite.
        Act("Key", ActorActions.Take);
        Assert.Equal("TAKE ANIMATION GOES HERE", NextLine(Player));
        var key = Get<VELRALIX_Item>("Key");
        RunUntil(() => key.IsInInventory());
        Assert.Same(key, Inventory.ii.slots[0].item);
        Assert.Same(key.inventorySprite, Inventory.ii.slots[0].itemSpriteGO.GetComponent<UnityEngine.UI.Image>().sprite);
        // After one more frame, the key's allowed actions offer Combine instead of Take.
        Host.Frame();
        Assert.Contains(ActorActions.Combine, key.GetComponent<InteractiveObject>().allowedActions);
        Assert.DoesNotContain(ActorActions.Take, key.GetComponent<InteractiveObject>().allowedActions);

        // Filling slots 1 to 3 as well leaves no room for the coin taken below.
        for (int i = 1; i < 4; i++) Inventory.ii.slots[i].item = Get<VELRALIX_Item>("Key");
        var slot1 = Inventory.ii.slots[1].slotGameObject.transform;
        // Pressing a slot's button raises it by 40 units in local y, and pressing it again lowers
        // it back.
        Commands.Press("Slot1Button");
        Assert.Equal(new Vector3(100, 40), slot1.localPosition);
        Commands.Press("Slot1Button");
        Assert.Equal(new Vector3(100, 0), slot1.localPosition);
        // Taking the coin still plays the take line, and then the full inventory refuses it.
        Act("Coin", ActorActions.Take);
        Assert.Equal("TAKE ANIMATION GOES HERE", NextLine(Player));
        Assert.Equal("I can't carry any more objects!", NextLine(Player));
    }

    [Fact]
    public void CombiningTheKeyUnlocksTheDoorAndTheCoinIsUnusable()
    {
        // Combine with no focused object must not throw; any logged exception would fail the test
        // in Dispose.
        Player.FocusedObject = null;
        CharacterActions.Combine();
        var door = Get<Openable>("Door");
        Act("Key", ActorActions.Take);
        RunUntil(() => Get<VELRALIX_Item>("Key").IsInInventory());
        // Pressing the slot's combine button selects the item. Clicking the door then shows the
        // use text, unlocks the door to Closed, clears the selection and removes the key from slot
        // 0.
        Commands.Press("Slot0Combine");
        Assert.True(VELRALIX_GameState.ii.INVENTORY_ITEM_SELECTED);
        Commands.Click("Door", 0);
        Assert.Equal("Use Key with Door", VELRALIX_HotSpotsGUI.ii.HotspotText);
        Assert.Equal("Unlocked!", NextLine(Player));
        Assert.Equal(OpenableStates.Closed, door.State);
        Assert.False(VELRALIX_GameState.ii.INVENTORY_ITEM_SELECTED);
        Assert.True(Inventory.ii.slots[0].isEmpty());

        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Act("Coin", ActorActions.Take);
        RunUntil(() => Get<VELRALIX_Item>("Coin").IsInInventory());
        // A combination with no match speaks a refusal naming both objects and keeps the coin in
        // its slot.
        Commands.Press("Slot0Combine");
        Commands.Click("Poster", 0);
        Assert.Equal("I can't use the Coin with the Poster.", NextLine(Player));
        Assert.False(Inventory.ii.slots[0].isEmpty());
    }

    [Fact]
    public void TheLockerSaysItsClosedTextListsItsItemsGivesTheFirstAndALockedOneWaitsForUnlock()
    {
        EnterRoom2();
        var locker = Get<VELRALIX_OpenableContainer>("Locker");
        // Examining the shut locker speaks its closed text.
        Commands.Call("Locker", "VELRALIX_OpenableContainer.Examine");
        Assert.Equal("The locker is shut.", NextLine(Player));
        Commands.Call("Locker", "VELRALIX_OpenableContainer.OpenClose");
        RunUntil(() => locker.state == VELRALIX_Openable.DoorStates.Open, 5);
        // Once the locker is open, examining lists its items in order joined by "and", and taking
        // removes the first, leaving only Fuse.
        Commands.Call("Locker", "VELRALIX_OpenableContainer.Examine");
        Assert.Equal("Inside there is Wrench and Fuse.", NextLine(Player));
        Commands.Call("Locker", "VELRALIX_OpenableContainer.TakeItem");
        Assert.Equal(new[] { "Fuse" }, locker.Items.Select(i => i.name));

        // With the state forced to Locked, OpenClose speaks a refusal and the locker stays locked
        // until Unlock is called.
        locker.state = VELRALIX_Openable.DoorStates.Locked;
        Commands.Call("Locker", "VELRALIX_OpenableContainer.OpenClose");
        Assert.Equal("It's locked.", NextLine(Player));
        Assert.Equal(VELRALIX_Openable.DoorStates.Locked, locker.state);
        Commands.Call("Locker", "VELRALIX_OpenableContainer.Unlock");
        Assert.Equal("Unlocked!", NextLine(Player));
        Commands.Call("Locker", "VELRALIX_OpenableContainer.OpenClose");
        RunUntil(() => locker.state == VELRALIX_Openable.DoorStates.Open, 5);
    }

    [Fact]
    public void ExitTakesThePlayerToTheSecondRoom()
    {
        // The frame lets the open state take effect before Exit is chosen from the popup.
        Get<Openable>("Door").State = OpenableStates.Open;
        Host.Frame();
        Act("Door", ActorActions.Exit);
        var room2 = Get<Room>("Room2");
        // The player arrives at the back door's sweet spot in the second room, and the camera
        // moves to that room's position.
        RunUntil(() => RoomManager.ii.activeRoom == room2 && VELRALIX_CameraEffects.ii.FadedIn);
        Assert.Same(room2, Player.CurrentRoom);
        Assert.Equal(Get<InteractiveObject>("BackDoor").SweetSpot, (Vector2)Player.transform.position);
        Assert.Equal(room2.transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void TalkPlaysTheNpcCutsceneOnce()
    {
        // The cutscene's log line appears once. A second talk does not replay it and instead logs
        // that the actor has no dialog component.
        Act("Npc", ActorActions.Talk);
        RunUntil(() => logs.Contains("Log: Together two") && !VELRALIX_GameState.ii.CUTSCENE);
        Assert.Equal(1, logs.Count(l => l == "Log: Hello from the cutscene"));
        Assert.True(GameObject.Find("NpcCutscene").GetComponent<Cutscene>().HasRunOnce());
        Act("Npc", ActorActions.Talk);
        Host.RunSeconds(1);
        Assert.Equal(1, logs.Count(l => l == "Log: Hello from the cutscene"));
        Assert.Contains(logs, l => l.Contains("There is no dialog Component for this actor"));
    }

    [Fact]
    public void AFloorClickWalksAroundTheTable()
    {
        Player.bodyAnimator = Player.bodySpriteRenderer.gameObject.AddComponent<Animator>();
        Player.actorMirrors.Add(null);
        var table = Get<BoxCollider2D>("Table").bounds;
        // The player's position is checked against the table's bounds on every frame. The walk
        // must never enter them and must end within half a unit of the click.
        Commands.ClickAt(new Vector2(1, -3), 0);
        bool enteredTable = false;
        RunUntil(() =>
        {
            var p = Player.transform.position;
            enteredTable |= p.x > table.min.x && p.x < table.max.x && p.y > table.min.y && p.y < table.max.y;
            return !Player.WALKING;
        });
        Assert.False(enteredTable);
        Assert.True(Vector2.Distance(Player.transform.position, new Vector2(1, -3)) < 0.5f);
        // Walking right leaves the player facing right, and a click to the left turns it within
        // one frame.
        Assert.True(Player.FACINGRIGHT);
        Commands.ClickAt(new Vector2(-5, -3), 0);
        Host.Frame();
        Assert.False(Player.FACINGRIGHT);
    }

    [Fact]
    public void ANewWalkDuringSpeechStopsOnlyTheWalk()
    {
        // A second MoveTo started while speaking replaces the walk but not the speech. Both then
        // finish, the player reaches the second target, and neither the busy nor the talking flag
        // is left set.
        Player.Say("Walking and talking at once.");
        CutsceneController.ii.StartCoroutine(Player.MoveTo(new Vector2(-2, -3), 0.5f));
        Host.RunSeconds(0.3f);
        Assert.True(Player.TALKING && Player.WALKING);
        CutsceneController.ii.StartCoroutine(Player.MoveTo(new Vector2(-7, -3), 0.5f));
        RunUntil(() => !Player.TALKING && !Player.WALKING);
        Assert.True(Vector2.Distance(Player.transform.position, new Vector2(-7, -3)) < 0.5f);
        Assert.False(VELRALIX_GameState.ii.BUSY || VELRALIX_GameState.ii.SOMEONETALKING);
    }

    [Fact]
    public void ClicksSkipSpeechAndWithoutThemItWaits()
    {
        // Without a click, a finished line stays on screen after five seconds and someone is still
        // talking.
        Player.Say("Waiting for a click.");
        Host.RunSeconds(5);
        Assert.Equal("Waiting for a click.", Player.speechTextUI.text);
        Assert.True(VELRALIX_GameState.ii.SOMEONETALKING);
        // A click on empty space dismisses the line without starting a walk.
        Commands.ClickAt(new Vector2(0, 3), 0);
        Host.RunSeconds(0.5f);
        Assert.Equal("", Player.speechTextUI.text);
        Assert.False(Player.WALKING);

        // A click while the line is still being typed shows it whole instead of dismissing it.
        Player.Say("A long line that takes a while to type out.");
        Host.RunSeconds(0.3f);
        Commands.ClickAt(new Vector2(0, 3), 0);
        Host.Frame();
        Assert.Equal("A long line that takes a while to type out.", Player.speechTextUI.text);
    }

    [Fact]
    public void AFloorClickDuringAnInlineWaitLeavesThePlayerAndTheLineEnds()
    {
        var start = Player.transform.position;
        // A floor click during the inline wait tag does not move the player. The spoken text drops
        // the tag, and the player returns to idle within five seconds.
        Commands.Call("Player", "VELRALIX_Player.Say", "<Wait(2)>Hi.");
        Commands.ClickAt(new Vector2(-3, -3), 0);
        Host.RunSeconds(0.5f);
        Assert.Equal(start, Player.transform.position);
        Assert.Equal("Hi.", NextLine(Player));
        RunUntil(() => !VELRALIX_GameState.ii.BUSY, 5);
    }

    [Fact]
    public void RightClickRunsTheRightClickAction()
    {
        // A right-click skips the popup and speaks the poster's first examine text.
        Commands.Click("Poster", 1);
        Assert.False(ActionsPopup.ii.IsOpen());
        Assert.Equal("A poster of the Poster.", NextLine(Player));
    }

    [Fact]
    public void KeyboardWalksUntilTheWallAndActsOnTheObjectOverhead()
    {
        // In keyboard mode the hotspot is the object at the player's position, and the action text
        // is checked exactly.
        Controls.ii.inputType = InputType.Keyboard;
        Player.transform.position = new Vector3(-3, -3);
        Host.Frame();
        Assert.Equal("Switch", VELRALIX_HotSpotsGUI.ii.HotspotText);
        Assert.Equal("u  ", VELRALIX_HotSpotsGUI.ii.actionText.GetComponent<UnityEngine.UI.Text>().text);
        // The key command presses u, which runs the switch's use action.
        Commands.Run("key u");
        RunUntil(() => logs.Contains("Log: On Off Switch"));

        Player.transform.position = new Vector3(4, -3);
        // Holding right for ten seconds stops the player at the wall, colliding, with x between
        // 6.5 and 7.6.
        Host.SetAxis("Horizontal", 1);
        Host.RunSeconds(10);
        Assert.True(Player.COLLIDING);
        Assert.InRange(Player.transform.position.x, 6.5f, 7.6f);
        // Holding left turns the player and moves it back from the wall. The axis is then reset to
        // 0 so the held input ends.
        Host.SetAxis("Horizontal", -1);
        Host.RunSeconds(0.5f);
        Assert.False(Player.FACINGRIGHT);
        Assert.True(Player.transform.position.x < 7);
        Host.SetAxis("Horizontal", 0);
    }

    [Fact]
    public void HotspotTextFollowsTheMouseAndTheInventoryHidesUnderTheCutsceneCamera()
    {
        // The hotspot text names the object under the mouse and is empty over bare space.
        Host.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector2(-4, 1)));
        Host.Frame();
        Assert.Equal("Poster", VELRALIX_HotSpotsGUI.ii.HotspotText);
        Host.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector2(0, 3)));
        Host.Frame();
        Assert.Equal("", VELRALIX_HotSpotsGUI.ii.HotspotText);

        // With nothing taken yet, pressing slot 0's button opens no popup.
        Commands.Press("Slot0Button");
        Assert.False(Inventory.ii.slots[0].isPopupOpen);
        // The inventory canvas is hidden while the examine runs and is shown again once the action
        // ends.
        Act("Poster", ActorActions.Examine);
        Assert.False(Inventory.ii.inventoryCanvas.enabled);
        NextLine(Player);
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Assert.True(Inventory.ii.inventoryCanvas.enabled);
    }
}
