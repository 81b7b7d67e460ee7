// The demo scene, built in code in edit mode as a designer builds it in the editor: objects,
// components (AddComponent calls Reset), fields set and references wired.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VELRALIX;
using VELRALIX.Cutscenes;
using VELRALIX.Usables;
using VELRALIX.UI;
using VELRALIX.UI.PhabletPanels;

public static class DemoScene
{
    /// <summary>Builds the scene, registers it for Application.LoadLevel and enters play mode.</summary>
    public static void Start()
    {
        // The scene is cleared first, then the builder is registered so that loading a level runs
        // Build again. The scene is built in edit mode, and only then does play mode begin, like a
        // saved scene.
        Host.ClearScene();
        Host.RegisterSceneBuilder(Build);
        Build();
        Host.EnterPlayMode();
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // The position is set after parenting, so x and y are relative to the parent, or are world
        // coordinates when there is no parent. z is always 0.
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        // Empty by default, which makes Commands.Show skip the label until it gets text.
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each button gets an Image and a child label named name + "Label". With a null onClick no
    /// listener is added, which suits template buttons and buttons that other components wire up.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick, string label = "")
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        Label(name + "Label", go.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static Sprite Blank(string name)
    {
        // With Sprite.Create's default of 100 pixels per unit, the 100×100 texture makes a sprite
        // one world unit square, pivoted at its centre.
        var s = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static void Press(object target, string method)
    {
        // The method is found by name, public or not, and called with no arguments, as an
        // inspector button would call it. It must therefore take no parameters.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
    }

    static InteractiveObject Interactive(string name, Transform parent, float x, float y, float w, float h, Vector2 sweetSpot)
    {
        var go = Obj(name, parent, x, y);
        // The collider is a w×h box centred on the object.
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        var io = go.AddComponent<InteractiveObject>();
        // The sweet spot is assigned after AddComponent, so it replaces whatever Reset put there.
        io.sweetSpotCoordinates = sweetSpot;
        return io;
    }

    static Room MakeRoom(string name, float x, RoomType type)
    {
        // The rooms sit 30 units apart along x (0, 30, 60, 90, 120, 150), so each has its own
        // stretch of world.
        var room = Obj(name, null, x, 0).AddComponent<Room>();
        room.roomType = type;
        room.MoveActorBeforeAction = false;
        // Relies on Room having created a child VELRALIX_Grid while it was being added, since the
        // grid is looked up here and not added.
        var area = room.GetComponentInChildren<VELRALIX_Grid>();
        area.nodeRadius = 0.25f;
        // The walkable floor is a 16×3 strip in the room's local space, running from x −8 to 8 and
        // y −4.5 to −1.5.
        area.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-8, -4.5f), new Vector2(8, -4.5f), new Vector2(8, -1.5f), new Vector2(-8, -1.5f) };
        return room;
    }

    static Exit Door(string name, Room room, float x)
    {
        // A door is a 1.5×3 interactive box one unit below the room centre, with its sweet spot 2
        // units below the door.
        var io = Interactive(name, room.transform, x, -1, 1.5f, 3, new Vector2(0, -2));
        return io.gameObject.AddComponent<Exit>();
    }

    static T Event<T>(ActorActions trigger = ActorActions.Examine) where T : GameEvent, new()
    {
        // Examine is the default trigger, so only events that react to another action need to pass
        // one.
        return new T { triggerAction = trigger };
    }

    static Actor Speaker<T>(string name, Transform parent, float x, float y) where T : Actor
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        var actor = go.AddComponent<T>();
        actor.actorName = name;
        // The speech label sits under a child named name + "SpeechParent", 1.5 units above the
        // actor. Code below finds the player's parent by that exact name.
        actor.mainCamSpeechTextUI = Label(name + "Speech", Obj(name + "SpeechParent", go.transform, 0, 1.5f).transform);
        actor.bodySpriteRenderer = Obj(name + "Body", go.transform).AddComponent<SpriteRenderer>();
        var head = Obj(name + "Head", go.transform, 0, 0.8f);
        actor.headSpriteRenderer = head.AddComponent<SpriteRenderer>();
        // The head is a separate child 0.8 units up, with its own renderer and animator, apart
        // from the body renderer.
        actor.headAnimator = head.AddComponent<Animator>();
        return actor;
    }

    public static void Build()
    {
        string[] layers = { "Walkable", "Interactive", "NonInteractive", "Hidden", "Wall", "Unwalkable" };
        // Names user layers 8 to 13, after Unity's built-in layers 0 to 7. This must run before
        // the GetMask and NameToLayer calls below, which look these names up.
        for (int i = 0; i < layers.Length; i++) Host.SetLayerName(8 + i, layers[i]);

        // ---- managers ----
        var managers = Obj("Managers");
        managers.AddComponent<VELRALIX_GameState>();
        var options = managers.AddComponent<VELRALIX_GameOptions>();
        options.stopMovementWhenTalking = true;
        // Options for how fast speech is read, in words per second: 3 as the readable rate, within
        // a range of 1 to 4.
        options.ReadableWordsPerSecond = 3;
        options.WordsPerSecondMin = 1;
        options.WordsPerSecondMax = 4;
        var defaults = managers.AddComponent<VELRALIX_Defaults>();
        defaults.walkableMask = LayerMask.GetMask("Walkable");
        defaults.InteractiveLayer = LayerMask.GetMask("Interactive");
        defaults.NonInteractiveLayer = LayerMask.GetMask("NonInteractive");
        defaults.HiddenLayer = LayerMask.GetMask("Hidden");
        defaults.wallLayer = LayerMask.GetMask("Wall");
        defaults.unWalkableMask = LayerMask.GetMask("Unwalkable");
        // These tokens are the placeholders that the default texts use. For example,
        // ExamineDefaults writes "%ART% %FOBJ%" for the focused object's article and friendly
        // name.
        defaults.FocusedObjNameVariable = "%OBJ%";
        defaults.FocusedObjFriendlyNameVariable = "%FOBJ%";
        defaults.FocusedObjArticleVariable = "%ART%";
        defaults.SelectedObjNameVariable = "%SEL%";
        defaults.SelectedObjFriendlyNameVariable = "%FSEL%";
        defaults.OpenableState = "%STATE%";
        defaults.ExamineDefaults = new[] { "Nothing special about %ART% %FOBJ%." };
        defaults.LockedDefaults = new[] { "It's locked." };
        defaults.OpenDefaults = new[] { "Open." };
        defaults.CloseDefaults = new[] { "Closed." };
        defaults.UnlockDefaults = new[] { "Unlocked!" };
        defaults.ContainerAutoItemText = new[] { "Inside there is" };
        defaults.ContainerDefaults = new[] { "It's empty." };
        defaults.UsableDefaults = new[] { "Let's use it." };
        defaults.UnusableDefaults = new[] { "I can't use the %FSEL% with the %FOBJ%." };
        // Maps each emotion to an integer ID, from normal = 0 to angry = 3.
        defaults.ActorEmotionAnimatorID[ActorEmotions.normal] = 0;
        defaults.ActorEmotionAnimatorID[ActorEmotions.happy] = 1;
        defaults.ActorEmotionAnimatorID[ActorEmotions.sad] = 2;
        defaults.ActorEmotionAnimatorID[ActorEmotions.angry] = 3;
        // Portraits are keyed by user name, each a one-unit blank sprite.
        defaults.UserPortraits["Alice"] = Blank("Alice");
        defaults.UserPortraits["Bob"] = Blank("Bob");
        var controls = managers.AddComponent<Controls>();
        // Mouse input is used, with a right click set to Examine and a left click able to skip
        // speech.
        controls.inputType = InputType.Mouse;
        controls.RightClickAction = ActorActions.Examine;
        controls.leftClickSkipSpeech = true;
        managers.AddComponent<CutsceneController>();
        var roomManager = managers.AddComponent<RoomManager>();
        managers.AddComponent<WalkableArea>();

        var ui = Obj("UI");
        var effects = ui.AddComponent<VELRALIX_CameraEffects>();
        effects.fadeImage = Obj("FadeImage", ui.transform).AddComponent<Image>();
        roomManager.CinematicRoomActorSpeechUI = Label("CinematicSpeech", ui.transform);
        roomManager.PuzzleRoomActorSpeechUI = Label("PuzzleSpeech", ui.transform);

        var mainCamera = Obj("Main Camera");
        // The MainCamera tag is what makes Camera.main, and so Commands.ClickAt, find this camera.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();

        // ---- inventory ----
        var inventoryGO = Obj("Inventory", ui.transform);
        var inventory = inventoryGO.AddComponent<Inventory>();
        inventory.inventoryCanvas = inventoryGO.AddComponent<Canvas>();
        // Builds four inventory slots, placed 100 units apart along x.
        for (int i = 0; i < 4; i++)
        {
            // The loop index is copied into a local so that each listener captures its own slot
            // number. Capturing i directly would give every listener the final value, 4.
            int index = i;
            var slot = new Inventory.InventorySlot();
            slot.slotGameObject = Obj("Slot" + i, inventoryGO.transform, i * 100, 0);
            slot.slotGameObject.AddComponent<Image>();
            var item = Obj("Slot" + i + "Item", slot.slotGameObject.transform).AddComponent<Image>();
            // The item image starts disabled.
            item.enabled = false;
            slot.itemSpriteGO = item.gameObject;
            Btn("Slot" + i + "Button", slot.slotGameObject.transform, () => inventory.OpenSlotPopUp(index));
            Btn("Slot" + i + "Examine", slot.slotGameObject.transform, () => inventory.ExamineItem(index), "Examine");
            Btn("Slot" + i + "Combine", slot.slotGameObject.transform, () => inventory.CombineItem(index), "Combine");
            inventory.slots.Add(slot);
        }
        // A holder tagged TemporalTrash, placed at (−100, −100) away from every room.
        var trash = Obj("TemporalTrash", null, -100, -100);
        trash.tag = "TemporalTrash";

        var cutsceneCamGO = Obj("CutsceneCamera");
        var cutsceneCam = cutsceneCamGO.AddComponent<Camera>();
        // Both the cutscene camera and the close-up camera start disabled, so the main camera
        // renders at first.
        cutsceneCam.enabled = false;
        var cutsceneCamera = cutsceneCamGO.AddComponent<CutsceneCamera>();
        cutsceneCamera.inventory = inventory;

        // ---- player ----
        var player = (VELRALIX_Player)Speaker<VELRALIX_Player>("Player", null, -6, -3);
        var closeUpGO = Obj("PlayerCloseUp", player.transform);
        var closeUp = closeUpGO.AddComponent<VELRALIX_CloseUpCam>();
        closeUp.cam = closeUpGO.AddComponent<Camera>();
        closeUp.cam.enabled = false;
        // The bound takes mapX 17.8 and mapY 10.
        closeUpGO.AddComponent<Camera_Bound>().mapX = 17.8f;
        closeUpGO.GetComponent<Camera_Bound>().mapY = 10;
        Obj("PlayerCloseUpCanvas", closeUpGO.transform).AddComponent<GraphicRaycaster>();
        closeUp.closeUpText = Label("PlayerCloseUpText", closeUpGO.transform);
        player.CloseUpCamera = closeUp;
        player.closeUpCamSpeechTextUI = closeUp.closeUpText;
        var movement = player.gameObject.AddComponent<VELRALIX_PlayerMovement>();
        movement.player = player.gameObject;
        movement.movementSpeed = 0.5f;
        movement.boxCollider = player.GetComponent<BoxCollider2D>();
        movement.playerCloseUpCam = closeUp;
        // Depends on the "PlayerSpeechParent" child made by Speaker. transform.Find returns null
        // if that name changes, and .gameObject then throws.
        movement.playerSpeechParent = player.transform.Find("PlayerSpeechParent").gameObject;

        // ---- rooms ----
        var room1 = MakeRoom("Room1", 0, RoomType.Normal);
        var room2 = MakeRoom("Room2", 30, RoomType.Normal);
        // The game starts in Room1.
        roomManager.activeRoom = room1;

        var poster = Interactive("Poster", room1.transform, -4, 1, 1, 1.5f, new Vector2(0, -4));
        var examinable = poster.gameObject.AddComponent<Examinable>();
        // The poster has two examine texts, and the first one uses the article and friendly-name
        // placeholders.
        examinable.examineText = new[] { "A poster of %ART% %FOBJ%.", "It's still a poster." };
        // The defaults keep interactive objects keyed by name. The Npc is added the same way
        // further down.
        defaults.interactiveObjects["Poster"] = poster;

        var switchIO = Interactive("Switch", room1.transform, -3, -1.6f, 0.6f, 0.6f, new Vector2(0, -1.4f));
        switchIO.gameObject.AddComponent<OnOffSwitch>();

        var doorIO = Interactive("Door", room1.transform, 7, -1, 1.5f, 3, new Vector2(0, -2));
        var doorOpenable = doorIO.gameObject.AddComponent<Openable>();
        // The door starts Locked, and a locked attempt makes the player say "It won't open."
        doorOpenable.State = OpenableStates.Locked;
        doorOpenable.OnLockedEvents.Add(new PlayerSay { message = "It won't open." });
        var door = doorIO.gameObject.AddComponent<Exit>();
        doorIO.gameObject.AddComponent<Lockable>();

        var keyIO = Interactive("Key", room1.transform, 2, -3, 0.5f, 0.5f, Vector2.zero);
        keyIO.gameObject.AddComponent<Examinable>().examineText = new[] { "A small key.\nIt might fit the door." };
        var key = keyIO.gameObject.AddComponent<VELRALIX_Item>();
        key.inventorySprite = Blank("KeySprite");
        key.destroyAfterCombine = true;
        // The key can be combined with the door using Unlock, and it is destroyed after combining.
        key.ItemsToCombine.Add(new VELRALIX_Item.TargetItems { TargetObject = doorIO, combineMethod = VELRALIX_Item.ItemCombinations.Unlock });
        var coin = Interactive("Coin", room1.transform, 4, -3.5f, 0.5f, 0.5f, Vector2.zero).gameObject.AddComponent<VELRALIX_Item>();
        coin.inventorySprite = Blank("CoinSprite");

        var table = Obj("Table", room1.transform, -1, -3);
        // NameToLayer depends on the layer names set at the top of Build. The table goes on the
        // Unwalkable layer and the wall on the Wall layer.
        table.layer = LayerMask.NameToLayer("Unwalkable");
        table.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.2f);
        var wall = Obj("Wall", room1.transform, 8.5f, 0);
        wall.layer = LayerMask.NameToLayer("Wall");
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 10);

        var npc = Speaker<NPC>("Npc", room1.transform, 5, -2.5f);
        // The NPC reuses the 1×2 collider from Speaker, so its InteractiveObject gets no collider
        // of its own.
        npc.gameObject.AddComponent<InteractiveObject>();
        defaults.interactiveObjects["Npc"] = npc;
        var npcCutscene = Obj("NpcCutscene", npc.transform).AddComponent<Cutscene>();
        // The cutscene triggers on Talk and is set to run once.
        npcCutscene.triggerModule = TriggerModulesList.Talk;
        npcCutscene.runOnce = true;
        var holder = Obj("NpcCutsceneActions", npcCutscene.transform);
        var moveTo = holder.AddComponent<CutsceneAction_MoveTo>();
        moveTo.actor = npc;
        moveTo.Destination = new Vector2(3, -2.5f);
        var log = holder.AddComponent<CutsceneAction_DebugLog>();
        log.debugText = "Hello from the cutscene";
        // The combined action and its two logs live on the same holder. The two logs are listed
        // only inside combinedActions, with waits of 0.5 and 1, and not in the cutscene's own
        // list.
        var combined = holder.AddComponent<CutsceneAction_CombinedCutscene>();
        var first = holder.AddComponent<CutsceneAction_DebugLog>();
        first.debugText = "Together one";
        first.waitTime = 0.5f;
        var second = holder.AddComponent<CutsceneAction_DebugLog>();
        second.debugText = "Together two";
        second.waitTime = 1;
        combined.combinedActions.AddRange(new CutsceneAction[] { first, second });
        // The cutscene runs its actions in list order: move the NPC to (3, −2.5), log, then the
        // combined pair.
        npcCutscene.cutsceneActions.AddRange(new CutsceneAction[] { moveTo, log, combined });

        var backDoor = Door("BackDoor", room2, -7);
        // The two exits point at each other, so the door leads to Room2 and the back door leads
        // back.
        door.targetExit = backDoor;
        backDoor.targetExit = door;
        // Entering through the back door moves to EntrySpot at (−5.5, −3) in Room2.
        backDoor.onEntryEvents.Add(new MoveToTransform { _transform = Obj("EntrySpot", room2.transform, -5.5f, -3).transform });

        // ---- popup and hotspots ----
        var popupGO = Obj("ActionsPopup", ui.transform);
        var popup = popupGO.AddComponent<ActionsPopup>();
        popup.canvas = popupGO.AddComponent<Canvas>();
        popup.Title = Label("PopupTitle", popupGO.transform);
        // Seven popup buttons. Each listener passes its own captured index to GetClickedAction,
        // and each button is also recorded with that index in PopUpButtonsList.
        popup.buttons = new Button[7];
        for (int i = 0; i < popup.buttons.Length; i++)
        {
            int index = i;
            popup.buttons[i] = Btn("PopupButton" + i, popupGO.transform, () => popup.GetClickedAction(index));
            popup.PopUpButtonsList.Add(new ActionsPopup.PopUpButtons { buttonIndex = i, buttonObject = popup.buttons[i] });
        }
        var hotspots = Obj("HotSpots", ui.transform).AddComponent<VELRALIX_HotSpotsGUI>();
        hotspots.hotspotText = Label("HotspotText", hotspots.transform).gameObject;
        hotspots.actionText = Label("ActionText", hotspots.transform).gameObject;
        // Single-letter hotkeys for look, take, open and use.
        hotspots.LookKey = "l";
        hotspots.TakeKey = "t";
        hotspots.OpenKey = "o";
        hotspots.UseKey = "u";

        Obj("Console").AddComponent<VELRALIXDebugConsole>();

        // The later builders get the managers, UI root, cutscene camera, rooms and actors made
        // above, so they must run after them.
        BuildPhablet(managers, ui, cutsceneCamera, room2);
        BuildEvents(defaults, room2, npc, player, door);
        BuildDate(defaults, ui, room2, player);
    }

    static void BuildPhablet(GameObject managers, GameObject ui, CutsceneCamera cutsceneCamera, Room room2)
    {
        var prefabs = Obj("Prefabs");
        // Prefabs is inactive, so the templates under it stay hidden and GameObject.Find, and so
        // Commands, cannot reach them.
        prefabs.SetActive(false);

        managers.AddComponent<DataLogController>();
        managers.AddComponent<PrivateMessagesController>();
        var quests = managers.AddComponent<QuestManager>();
        // Calls Parse in edit mode, as an inspector button would.
        Press(quests, "Parse");

        var readerGO = Obj("DatalogReader", ui.transform);
        var reader = readerGO.AddComponent<DataLogGUI>();
        reader.cutsceneCamera = cutsceneCamera;
        reader.canvas = readerGO.AddComponent<Canvas>();
        // The reader starts with its canvas disabled and its group at alpha 0. Commands.Show
        // treats either one as hidden.
        reader.canvas.enabled = false;
        reader.canvasGroup = readerGO.AddComponent<CanvasGroup>();
        reader.canvasGroup.alpha = 0;
        reader.titleField = Label("DatalogTitle", readerGO.transform);
        reader.subtitleField = Label("DatalogID", readerGO.transform);
        reader.bodyField = Label("DatalogBody", readerGO.transform);
        reader.usernameField = Label("DatalogUser", readerGO.transform);
        reader.portraitField = Obj("DatalogPortrait", readerGO.transform).AddComponent<Image>();
        reader.animationSpeed = 0.5f;
        // The Close method is passed as a group and becomes the button's listener.
        Btn("DatalogClose", readerGO.transform, reader.Close, "Close");

        var phabletGO = Obj("Phablet", ui.transform);
        var phablet = phabletGO.AddComponent<Phablet>();
        var gui = phabletGO.AddComponent<PhabletGUI>();
        phablet.gui = gui;
        // The phablet and its GUI point at each other.
        gui.phablet = phablet;
        gui.cutsceneCamera = cutsceneCamera;
        gui.canvas = phabletGO.AddComponent<Canvas>();
        gui.canvas.enabled = false;
        gui.canvasGroup = phabletGO.AddComponent<CanvasGroup>();
        gui.canvasGroup.alpha = 0;
        gui.animationSpeed = 0.5f;
        var categories = new Dictionary<string, PhabletGUI.PhabletCategory>();
        // Five tabs, each with a button and a panel that has its own CanvasGroup. The tab buttons
        // get no click listener here.
        foreach (var tab in new[] { "LoginScreen", "Quests", "Datalogs", "Inbox", "Game" })
        {
            var button = Btn(tab + "Tab", phabletGO.transform, null, tab);
            button.gameObject.AddComponent<PhabletButtonEvents>().HighlightMargin = 10;
            var panel = Obj(tab + "Panel", phabletGO.transform);
            categories[tab] = new PhabletGUI.PhabletCategory { mainMenuButton = button, canvasGroup = panel.AddComponent<CanvasGroup>() };
            // Only LoginScreen keeps its default alpha of 1, so it is the only panel that shows at
            // first.
            if (tab != "LoginScreen") categories[tab].canvasGroup.alpha = 0;
        }
        gui.LoginScreen = categories["LoginScreen"];
        gui.Quests = categories["Quests"];
        gui.Datalogs = categories["Datalogs"];
        gui.Inbox = categories["Inbox"];
        gui.Game = categories["Game"];
        Btn("PhabletClose", phabletGO.transform, gui.Close, "Close");

        var datalogsPanel = gui.Datalogs.canvasGroup.transform;
        var content = datalogsPanel.gameObject.AddComponent<ContentPanel>();
        content.leftPanel.buttonPanel = Obj("DatalogButtons", datalogsPanel);
        // The datalog button template sits under the inactive Prefabs object.
        content.leftPanel.buttonPrefab = Btn("DatalogButton", prefabs.transform, null).gameObject;
        var right = content.leftPanel.rightPanel;
        right.title = Label("LogTitle", datalogsPanel);
        right.subtitle = Label("LogSubtitle", datalogsPanel);
        right.userName = Label("LogUser", datalogsPanel);
        right.body = Label("LogBody", datalogsPanel);
        right.portrait = Obj("LogPortrait", datalogsPanel).AddComponent<Image>();
        gui.Datalogs.contentPanel = content;

        var notification = Obj("PMNotification", ui.transform);
        var pmGUI = notification.AddComponent<PrivateMessagesGUI>();
        pmGUI.canvasGroup = notification.AddComponent<CanvasGroup>();
        // The private-message notification starts invisible, and it has timings of 1 and 0.5.
        pmGUI.canvasGroup.alpha = 0;
        pmGUI.username = Label("PMUser", notification.transform);
        pmGUI.body = Label("PMBody", notification.transform);
        pmGUI.portrait = Obj("PMPortrait", notification.transform).AddComponent<Image>();
        pmGUI.notificationTime = 1;
        pmGUI.notificationFadeSpeed = 0.5f;

        var inboxPanel = gui.Inbox.canvasGroup.transform;
        var populator = inboxPanel.gameObject.AddComponent<PmUIPopulator>();
        populator.leftButtonPanel = Obj("InboxUsers", inboxPanel).AddComponent<VerticalLayoutGroup>();
        populator.leftButtonPrefab = Btn("UserButton", prefabs.transform, null).gameObject;
        populator.rightButtonPanel = Obj("InboxMessages", inboxPanel).AddComponent<VerticalLayoutGroup>();
        // The message template is MessageEntry, holding a MessageText label and an image under
        // Panel/Portrait.
        var message = Obj("MessageEntry", prefabs.transform);
        Label("MessageText", message.transform);
        Obj("Portrait", Obj("Panel", message.transform).transform).AddComponent<Image>();
        populator.rightButtonPrefab = message;

        var cube = Interactive("DataCube", room2.transform, 0, -1.8f, 0.6f, 0.6f, new Vector2(0, -1.2f));
        cube.gameObject.AddComponent<SpriteRenderer>();
        var dataCube = cube.gameObject.AddComponent<DataCube>();
        // The data cube refers to datalog "DL002" and has an opaque white tint.
        dataCube.dataLogID = "DL002";
        dataCube.tint = new Color32(255, 255, 255, 255);

        var chest = Interactive("Chest", room2.transform, 3, -2, 1, 1, new Vector2(0, -1));
        var chestOpenable = chest.gameObject.AddComponent<Openable>();
        chestOpenable.OnOpenEvents.Add(new PlayerSay { message = "Nothing inside." });
        chestOpenable.OnCloseEvents.Add(new PlayerSay { message = "Shut again." });
        var objectEvent = chest.gameObject.AddComponent<ObjectEvent>();
        // Opening the chest fires two events in list order: first set chestOpened to "yes" on
        // quest OpenTheChest, then end that quest. The lever's events start the same quest.
        var update = Event<QuestUpdate>(ActorActions.Open);
        update.quest = "OpenTheChest";
        update.property = "chestOpened";
        update.value = "yes";
        objectEvent.gameEvents.Add(update);
        var end = Event<QuestEnd>(ActorActions.Open);
        end.quest = "OpenTheChest";
        objectEvent.gameEvents.Add(end);
    }

    static void BuildEvents(VELRALIX_Defaults defaults, Room room2, Actor npc, Actor player, Exit door)
    {
        // The cinematic room sits at x = 60 and is marked Cinematic, and it carries a
        // CinematicRoom component.
        var cinematic = MakeRoom("CinematicRoom", 60, RoomType.Cinematic);
        var cinematicAction = cinematic.gameObject.AddComponent<CinematicRoom>();
        cinematicAction.MoveActorBeforeAction = false;
        var prop = Obj("CinematicProp", cinematic.transform, 0, 0);
        // The prop starts inactive. When the room loads, it waits 0.2 and then makes the prop
        // visible.
        prop.SetActive(false);
        cinematicAction.onLoadEvents.Add(new Wait { time = 0.2f });
        cinematicAction.onLoadEvents.Add(new GameObjectVisibility { gameObject = prop, enable = true });
        // The room event moves to the room through the door exit from Room1, with a fadeTime of 5.
        cinematic.roomEvents.Add(new MoveToRoom { targetExit = door, fadeTime = 5 });

        var crate = Interactive("Crate", room2.transform, -3, -2, 1, 1, new Vector2(0, -1));
        var crateRenderer = crate.gameObject.AddComponent<SpriteRenderer>();
        crateRenderer.sprite = Blank("Crate");
        // CrateSpot at (−4, −2) is where the lever's events move the crate.
        var crateSpot = Obj("CrateSpot", room2.transform, -4, -2);

        var lever = Interactive("Lever", room2.transform, 5, -1.8f, 0.6f, 0.6f, new Vector2(0, -1.2f));
        var use = lever.gameObject.AddComponent<OnOffSwitch>();
        // Before the switch acts: cut to the cinematic room, then wait 0.3 while the camera moves
        // to the lever at speed 2, then shake for 0.3, then zoom in and out on the lever.
        use.beforeActionEvents.Add(new CutToCinematicRoom { room = cinematicAction });
        use.beforeActionEvents.Add(new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { new Wait { time = 0.3f }, new CameraMove { to = lever, Speed = 2 } } });
        use.beforeActionEvents.Add(new CameraShake { shakeTime = 0.3f });
        use.beforeActionEvents.Add(new CloseOn { Object = lever, zoomType = CloseOn.ZoomType.ZoomInOut, waitTime = 0.2f });
        // After the switch acts: hide the crate sprite, move the crate to CrateSpot, show the NPC
        // with its head hidden, start the quest, fade out then in over 5 each, and finally move to
        // the crate.
        use.afterActionEvents.Add(new SpriteRendererVisibility { spriteRenderer = crateRenderer, enable = false });
        use.afterActionEvents.Add(new MoveGameObjectTo { gameObject = crate.gameObject, endPosition = crateSpot.transform, movementSpeed = 2 });
        use.afterActionEvents.Add(new ActorVisibility { actor = npc, hideHead = true, zoom = 1 });
        use.afterActionEvents.Add(new QuestStart { quest = "OpenTheChest" });
        use.afterActionEvents.Add(new FadeOut { fadeTime = 5 });
        use.afterActionEvents.Add(new FadeIn { fadeTime = 5 });
        use.afterActionEvents.Add(new MoveToObject { Object = crate });

        var radio = Interactive("Radio", room2.transform, -5, -1.8f, 0.6f, 0.6f, new Vector2(0, -1.2f));
        var radioUse = radio.gameObject.AddComponent<OnOffSwitch>();
        radioUse.MoveActorBeforeAction = false;
        // The Actions list is created here, so the two Say actions can be added to it.
        var scene = new CutScene { Actions = new List<CutSceneAction>() };
        scene.Actions.Add(new VELRALIX.Cutscenes.Actions.Say { actor = player, speech = "[happy] Is this thing on?" });
        scene.Actions.Add(new VELRALIX.Cutscenes.Actions.Say { actor = player, speech = "Up close.", CloseUP = true });
        // The radio runs the two-line cutscene and then has the player say one more message.
        radioUse.afterActionEvents.Add(scene);
        radioUse.afterActionEvents.Add(new ActorSay { actor = player, message = "<Wait(0.2)>Done." });

        var lockerIO = Interactive("Locker", room2.transform, 1.5f, -1.5f, 0.8f, 1.5f, new Vector2(0, -1.5f));
        lockerIO.gameObject.AddComponent<Examinable>().examineText = new[] { "A tall metal locker." };
        var locker = lockerIO.gameObject.AddComponent<VELRALIX_OpenableContainer>();
        locker.closedText = "The locker is shut.";
        locker.AutoExamineItems = true;
        // Wrench and Fuse are children of the locker, and each one is added to the locker's Items.
        foreach (var name in new[] { "Wrench", "Fuse" })
        {
            var item = Obj(name, lockerIO.transform);
            item.AddComponent<InteractiveObject>();
            locker.Items.Add(item.AddComponent<VELRALIX_Item>());
        }

        var jukeBox = Obj("JukeBox").AddComponent<JukeBox>();
        jukeBox.audioSource = jukeBox.gameObject.AddComponent<AudioSource>();
        // Three mono clips at 44100 Hz with 44100 × (i + 2) samples, so they last 2, 3 and 4
        // seconds.
        for (int i = 0; i < 3; i++) jukeBox.musicCollection.Add(AudioClip.Create("Song" + i, 44100 * (i + 2), 1, 44100, false));

        var dialogue2 = Obj("Dialogue2").AddComponent<VELRALIX_Dialogue2>();
        // A two-line exchange: the player asks and the NPC answers.
        dialogue2.DialogList.Add(new VELRALIX_Dialogue2.VELRALIX_Dialogue_SayNode { Actor = player, Speech = "Anybody here?" });
        dialogue2.DialogList.Add(new VELRALIX_Dialogue2.VELRALIX_Dialogue_SayNode { Actor = npc, Speech = "Just me." });

        // The state machine that holds SetParam is an animator asset; a test or a call plays it.
        Obj("Lamp").AddComponent<Animator>();
    }

    static void BuildDate(VELRALIX_Defaults defaults, GameObject ui, Room room2, Actor player)
    {
        // The bar, win and lose rooms continue the 30-unit spacing at 90, 120 and 150.
        var bar = MakeRoom("BarRoom", 90, RoomType.Normal);
        var winRoom = MakeRoom("WinRoom", 120, RoomType.Normal);
        var loseRoom = MakeRoom("LoseRoom", 150, RoomType.Normal);
        // Room2's BarDoor at x = 7 and the bar's entrance at −7 point at each other, the same way
        // as the first pair of doors.
        var barDoor = Door("BarDoor", room2, 7);
        var barEntrance = Door("BarEntrance", bar, -7);
        barDoor.targetExit = barEntrance;
        barEntrance.targetExit = barDoor;

        var doris = (NPC)Speaker<NPC>("Doris", bar.transform, 2, -2.5f);
        doris.gameObject.AddComponent<InteractiveObject>();
        // Needs at least one sprite under Resources at "Boxes/Lady1", because taking element [0]
        // of an empty array throws.
        doris.bodySpriteRenderer.sprite = Resources.LoadAll<Sprite>("Boxes/Lady1")[0];
        var dialogue = doris.gameObject.AddComponent<VELRALIX_Dialogue>();
        // The dialogue starts at the node with ID "1".
        dialogue.startNodeID = "1";
        var date = doris.gameObject.AddComponent<Date>();
        date.sRenderer = doris.bodySpriteRenderer;
        // The table spot is at Doris's own position, and the queue spot is 5 units to her right.
        date.tableSpot = Obj("TableSpot", bar.transform, 2, -2.5f).transform;
        date.queueSpot = Obj("QueueSpot", bar.transform, 7, -2.5f).transform;
        date.ladyCollection.AddRange(new[] { "Lady1", "Lady2", "Lady3", "Lady4", "Lady5" });
        date.baseSpriteName = "Lady1";
        // Resources.Load gives null for a missing asset, and that null would still be added to the
        // list.
        foreach (var name in new[] { "date01", "date02", "date03" }) date.dialogCollection.Add(Resources.Load<TextAsset>("Dialogues/" + name));
        date.movementSpeed = 1;
        // The player object serves as Carl, and below the "Carl" dialogue actor maps to the same
        // player.
        date.CarlGO = player.gameObject;
        date.dateCounter = Label("DatesLeft", ui.transform);
        date.instructionsCanvas = Obj("Instructions", ui.transform).AddComponent<Canvas>();
        // Start calls NewGame. Both restart buttons, on the lose and win canvases, call Restart.
        Btn("StartButton", date.instructionsCanvas.transform, date.NewGame, "Start");
        date.loseCanvas = Obj("LoseCanvas", ui.transform).AddComponent<Canvas>();
        Btn("LoseRestart", date.loseCanvas.transform, date.Restart, "Restart");
        date.winCanvas = Obj("WinCanvas", ui.transform).AddComponent<Canvas>();
        Label("WinText", date.winCanvas.transform, "It's a match!");
        Btn("WinRestart", date.winCanvas.transform, date.Restart, "Restart");
        // These exits sit in the lose and win rooms. None of them is linked back with targetExit.
        date.loseTargetExit = Door("LoseExit", loseRoom, -5);
        date.winTargetDorisExit = Door("WinDorisExit", winRoom, 1);
        date.winTargetCarlExit = Door("WinCarlExit", winRoom, -1);
        defaults.DialoggerActors["Doris"] = doris;
        defaults.DialoggerActors["Carl"] = player;

        var dialogueGO = Obj("DialogueGUI", ui.transform);
        var dialogueGUI = dialogueGO.AddComponent<VELRALIX_DialogueGUI>();
        dialogueGUI.dialogueCanvas = dialogueGO.AddComponent<Canvas>();
        // The dialogue canvas starts disabled.
        dialogueGUI.dialogueCanvas.enabled = false;
        dialogueGUI.Buttons = new VELRALIX_DialogueGUI.ChoiceButton[3];
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            // Three choice buttons, each passing its own captured index to buttonClicked.
            var button = Btn("Choice" + i, dialogueGO.transform, () => dialogueGUI.buttonClicked(index));
            dialogueGUI.Buttons[i] = new VELRALIX_DialogueGUI.ChoiceButton { button = button };
        }
        // Called once the Buttons array is full.
        dialogueGUI.MapButtons("FillButtonProp");
    }
}
