/*
 * Exercises the phablet and its datalog reader, private-message popups and inbox, quest parsing
 * and updates, and the debug-console commands that drive them. Each test starts from the freshly
 * started demo scene set up by SceneTest. Input goes through Commands as console calls or button
 * presses. The simulated clock is then advanced with Host.RunSeconds or RunUntil before UI text is
 * read, so assertions see the state after fades and animations settle. Failures that are only
 * logged, such as unknown datalog or message identifiers, are checked against the logs list the
 * base class collects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;
using VELRALIX.UI.PhabletPanels;
using Xunit;

/// <summary>
/// The phablet, datalogs, private messages, quests and the debug console.
/// </summary>
public class PhabletTests : SceneTest
{
    /// <summary>
    /// Returns the text of the Text component on the named scene object. Get finds the object by
    /// name, so a missing or renamed object makes the test throw rather than see empty text.
    /// </summary>
    static string Text(string name) { return Get<Text>(name).text; }

    [Fact]
    public void ADatalogReceivedByIndexOrIdOpensTheReaderAndIsListed()
    {
        // The datalog list must hold exactly these three keys in this order, because the console
        // call below picks a datalog by index and index 0 must be DL001.
        Assert.Equal(new[] { "DL001", "DL002", "DL003" }, DataLogController.ii.datalogList.Keys.ToArray());
        // The console passes the index as a string, and the reader then shows DL001's title, ID,
        // user, body and the user's portrait sprite from the defaults map.
        Commands.Call("Console", "VELRALIXDebugConsole.ReceiveDatalog", "0");
        Host.RunSeconds(1);
        Assert.Equal(DataLogGUI.States.open, DataLogGUI.ii.state);
        Assert.Equal("Arrival", Text("DatalogTitle"));
        Assert.Equal("DL001", Text("DatalogID"));
        Assert.Equal("Alice", Text("DatalogUser"));
        Assert.Equal("The station is quiet today.", Text("DatalogBody"));
        Assert.Same(VELRALIX_Defaults.ii.UserPortraits["Alice"], Get<Image>("DatalogPortrait").sprite);
        // Receiving a datalog marks it as read and adds it to the phablet's list, which holds one
        // entry at this point.
        Assert.True(DataLogController.ii.datalogList["DL001"].WasRead);
        Assert.Single(Phablet.ii.dataLogList);

        Commands.Press("DatalogClose");
        Host.RunSeconds(1);
        Assert.Equal(DataLogGUI.States.closed, DataLogGUI.ii.state);
        // Closing the reader must leave the cutscene flag cleared as well as the reader state
        // closed.
        Assert.False(VELRALIX_GameState.ii.CUTSCENE);
        // A string ID opens the reader in the same way an index does.
        DataLogController.ii.ReceiveDatalog("DL003");
        Host.RunSeconds(1);
        Assert.Equal("Night shift", Text("DatalogTitle"));
        Commands.Press("DatalogClose");
        Host.RunSeconds(1);
        // An unknown ID only writes a log message and does not throw; a thrown exception would be
        // logged and fail the test in Dispose.
        DataLogController.ii.ReceiveDatalog("NOPE");
        Assert.Contains(logs, l => l.Contains("Datalog Not found, ID: NOPE"));

        Commands.Call("Console", "VELRALIXDebugConsole.TogglePhablet");
        Host.RunSeconds(1);
        // DL001 and DL003 have both been received, so the datalogs tab lists two buttons, and
        // invoking the second one fills the log view with DL003's ID and title.
        Commands.Press("DatalogsTab");
        var buttons = GameObject.Find("DatalogButtons").transform;
        Assert.Equal(2, buttons.childCount);
        buttons.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("DL003", Text("LogTitle"));
        Assert.Equal("Night shift", Text("LogSubtitle"));
    }

    [Fact]
    public void TheReaderDoesNotOpenOverThePhablet()
    {
        // With the phablet already open, receiving a datalog by index leaves the reader closed and
        // its game-state flag false.
        PhabletGUI.ii.Open();
        Host.RunSeconds(1);
        DataLogController.ii.ReceiveDatalog(1);
        Host.RunSeconds(1);
        Assert.Equal(DataLogGUI.States.closed, DataLogGUI.ii.state);
        Assert.False(VELRALIX_GameState.ii.DATALOG_READER_OPEN);
    }

    [Fact]
    public void UsingTheDataCubeOpensItsDatalogAndEndsWhenTheReaderCloses()
    {
        // The data cube is in the second room, so the test moves there first.
        EnterRoom2();
        Act("DataCube", ActorActions.Use);
        RunUntil(() => DataLogGUI.ii.state == DataLogGUI.States.open);
        Assert.Equal("The cube", Text("DatalogTitle"));
        // Two seconds after the reader opens, the player's use action is still marked as
        // performing, so the action stays pending until the reader closes.
        Host.RunSeconds(2);
        Assert.True(VELRALIX_GameState.ii.PERFORMING_ACTION);
        Commands.Press("DatalogClose");
        // Closing the reader must end the action within five seconds.
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION, 5);
    }

    [Fact]
    public void APrivateMessageArrivesOnceAndAnUnknownOneOnlyWarns()
    {
        // The console passes a user name and a message identifier. The popup text and portrait are
        // set at once, before any frame runs.
        Commands.Call("Console", "VELRALIXDebugConsole.ReceivePM", "Alice", "Msg1");
        Assert.Equal("Alice", Text("PMUser"));
        Assert.Equal("Hello there!", Text("PMBody"));
        Assert.Same(VELRALIX_Defaults.ii.UserPortraits["Alice"], Get<Image>("PMPortrait").sprite);
        // Without any input, the notification fades in to full alpha within three seconds, then
        // closes on its own within five seconds and ends at zero alpha.
        RunUntil(() => Get<CanvasGroup>("PMNotification").alpha == 1, 3);
        RunUntil(() => PrivateMessagesGUI.ii.state == PrivateMessagesGUI.States.closed, 5);
        Assert.Equal(0, Get<CanvasGroup>("PMNotification").alpha);
        // The body is stored in the inbox by user and then by message identifier.
        Assert.Equal("Hello there!", (string)Phablet.ii.Inbox["Alice"]["Msg1"]);

        // Receiving the same identifier again only logs a refusal, so each message arrives once.
        PrivateMessagesController.ii.ReceivePM("Alice", "Msg1");
        Assert.Contains(logs, l => l.Contains("No Message with that Identifier:  Msg1"));
        // A user with no entry is refused with its own log message.
        PrivateMessagesController.ii.ReceivePM("Nobody", "Msg1");
        Assert.Contains(logs, l => l.Contains("No User Nobody"));
        // A third console argument supplies the message text directly instead of looking it up by
        // identifier.
        Commands.Call("Console", "VELRALIXDebugConsole.ReceivePM", "Bob", "Note", "Direct text");
        RunUntil(() => PrivateMessagesGUI.ii.state == PrivateMessagesGUI.States.closed, 5);

        var users = GameObject.Find("InboxUsers").transform;
        // Two users now have messages, listed in arrival order. Clicking the second user shows
        // only that user's message panel, with its text and portrait, and hides the first user's
        // panel.
        Assert.Equal(2, users.childCount);
        Assert.Equal("Alice", users.GetChild(0).GetComponentInChildren<Text>().text);
        users.GetChild(1).GetComponent<Button>().onClick.Invoke();
        var shown = PmUIPopulator.ii.rightPanelDict["Bob"];
        Assert.True(shown.Single().activeSelf);
        Assert.Equal("Direct text", shown.Single().GetComponentInChildren<Text>().text);
        Assert.False(PmUIPopulator.ii.rightPanelDict["Alice"].Single().activeSelf);
        Assert.Same(VELRALIX_Defaults.ii.UserPortraits["Bob"], shown.Single().transform.Find("Panel/Portrait").GetComponent<Image>().sprite);

        // The exact string matches because the log callback in SceneTest prefixes each message
        // with its log type and a colon.
        PrivateMessagesController.ii.testPM("Alice", "Msg", 2);
        Assert.Contains("Log: Meet me at the bar.", logs);
    }

    [Fact]
    public void ThePhabletOpensSwitchesTabsAndCloses()
    {
        var gui = PhabletGUI.ii;
        // Before opening, the login screen is the visible panel and the quests panel is hidden.
        Assert.Equal(1, gui.LoginScreen.canvasGroup.alpha);
        Assert.Equal(0, gui.Quests.canvasGroup.alpha);
        Commands.Call("Console", "VELRALIXDebugConsole.TogglePhablet");
        Host.RunSeconds(1);
        Assert.Equal(PhabletGUI.States.open, gui.state);
        Assert.True(VELRALIX_GameState.ii.PHABLET_OPEN);
        Assert.Equal(1, gui.canvasGroup.alpha);
        // Switching tabs swaps the panels' canvas-group alphas and makes the active tab's
        // main-menu button non-interactable. Moving to another tab enables it again.
        Commands.Press("QuestsTab");
        Assert.Equal(0, gui.LoginScreen.canvasGroup.alpha);
        Assert.Equal(1, gui.Quests.canvasGroup.alpha);
        Assert.False(gui.Quests.mainMenuButton.interactable);
        Commands.Press("InboxTab");
        Assert.True(gui.Quests.mainMenuButton.interactable);
        Assert.True(gui.Inbox.canvasGroup.blocksRaycasts);

        // The pointer handlers are called directly with a bare event. Entering shifts the text
        // rect's left offset to 10, and exiting restores it to 0.
        var hover = Get<VELRALIX.UI.PhabletButtonEvents>("GameTab");
        hover.OnPointerEnter(new UnityEngine.EventSystems.PointerEventData());
        Assert.Equal(10, hover.textRectTransform.offsetMin.x);
        hover.OnPointerExit(new UnityEngine.EventSystems.PointerEventData());
        Assert.Equal(0, hover.textRectTransform.offsetMin.x);

        // Toggling a second time closes the phablet, disables its canvas and must not leave the
        // cutscene flag set.
        Commands.Call("Console", "VELRALIXDebugConsole.TogglePhablet");
        Host.RunSeconds(1);
        Assert.Equal(PhabletGUI.States.closed, gui.state);
        Assert.False(gui.canvas.enabled);
        Assert.False(VELRALIX_GameState.ii.CUTSCENE);
    }

    [Fact]
    public void QuestsParseAndUpdateQuestCompletesAQuest()
    {
        // Quest keys come out in file order. Each parsed entry splits its data into Properties and
        // Conditions, so keyFound is a condition and not a property.
        var quest = QuestManager.ii.GetQuest("FindTheKey");
        Assert.Equal(new[] { "FindTheKey", "OpenTheChest" }, QuestManager.ii.questList.Keys.ToArray());
        Assert.Equal("Inactive", quest.State);
        Assert.Equal("Find the key of the door", (string)quest.Properties["Description"]);
        Assert.True(quest.Conditions.ContainsKey("keyFound"));
        Assert.False(quest.Properties.ContainsKey("keyFound"));

        // Changing an ordinary property leaves the quest Inactive, while setting its condition to
        // true completes it straight from Inactive.
        Commands.Call("Console", "VELRALIXDebugConsole.UpdateQuest", "FindTheKey", "Description", "changed");
        Assert.Equal("Inactive", quest.State);
        Commands.Call("Console", "VELRALIXDebugConsole.UpdateQuest", "FindTheKey", "keyFound", "true");
        Assert.Equal("Completed", quest.State);
        // An unknown quest ID gives null instead of throwing.
        Assert.Null(QuestManager.ii.GetQuest("Unknown"));
    }

    [Fact]
    public void TheChestsObjectEventUpdatesTheQuestOnOpen()
    {
        EnterRoom2();
        Get<InteractiveObject>("Locker").GenerateEvents = true;
        Commands.Call("Locker", "VELRALIX_OpenableContainer.OpenClose");
        RunUntil(() => Get<VELRALIX_OpenableContainer>("Locker").state == VELRALIX_Openable.DoorStates.Open, 5);
        // Opening the locker, even with events enabled, must not set the chest quest's property;
        // only the chest's own open event does that.
        Assert.False(QuestManager.ii.GetQuest("OpenTheChest").Properties.ContainsKey("chestOpened"));
        Act("Chest", ActorActions.Open);
        RunUntil(() => !VELRALIX_GameState.ii.PERFORMING_ACTION);
        Assert.Equal(OpenableStates.Open, Get<Openable>("Chest").State);
        // The chest's open event writes the string yes into the quest's chestOpened property.
        Assert.Equal("yes", (string)QuestManager.ii.GetQuest("OpenTheChest").Properties["chestOpened"]);
    }
}
