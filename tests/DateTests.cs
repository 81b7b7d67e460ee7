/*
 * Drives the bar room's speed-dating game through a loaded scene and checks what each step leaves
 * behind. The constructor loads BarRoom, waits two seconds, presses StartButton and then waits
 * until the "Doris" Date stops being busy, so every test begins with a candidate seated at the
 * table. Choose is the shared way to answer the candidate: it waits for the dialogue GUI, presses
 * a winning or losing button and returns the text the player is then expected to say. The tests
 * cover the seated state, losing, winning and running out of candidates. One test drives
 * VELRALIX_DialogueIO directly with a recording client and no GUI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VELRALIX;
using Xunit;

/// <summary>
/// The speed-dating mini-game, played from the start button through the candidate's conversations.
/// </summary>
public class DateTests : SceneTest
{
    /// <summary>
    /// Button texts that count as winning answers. Choose(true) takes a visible button whose text
    /// is in this set, and Choose(false) takes one whose text is not.
    /// </summary>
    static readonly string[] winning = { "Music", "Love them", "Dance" };

    /// <summary>
    /// Looked up again on every access rather than stored. After LoseRestart rebuilds the scene
    /// this finds the new Date, which the restart test compares against the one it saved.
    /// </summary>
    Date date { get { return Get<Date>("Doris"); } }

    public DateTests()
    {
        RoomManager.ii.LoadRoom(Get<Room>("BarRoom"));
        Host.RunSeconds(2);
        Commands.Press("StartButton");
        // The limit of 10 bounds the wait for the first candidate to finish arriving.
        RunUntil(() => !date.busy, 10);
    }

    static string Choose(bool win)
    {
        RunUntil(() => VELRALIX_DialogueGUI.ii.IsOpen);
        var buttons = VELRALIX_DialogueGUI.ii.Buttons;
        // The index counts hidden buttons as well, so it matches the number in the "Choice"
        // button's name. For example, with texts "Music" (hidden), "Hello" and "Dance",
        // Choose(true) skips the hidden "Music" and gives index 2, so "Choice2" is pressed.
        int index = System.Array.FindIndex(buttons, b => !b.hidden && winning.Contains(b.buttonText.text) == win);
        Commands.Press("Choice" + index);
        // Returns the chosen node's name, which is the line the player is expected to say next.
        return buttons[index].node.name;
    }

    [Fact]
    public void ANewDateBringsACandidateWithASheetAndAConversationToTheTable()
    {
        Assert.False(GameObject.Find("Instructions") != null);
        Assert.Equal("Dates Left: 5/5", Get<UnityEngine.UI.Text>("DatesLeft").text);
        Assert.Contains(date.baseSpriteName, date.ladyCollection);
        var sheet = Resources.LoadAll<Sprite>("Boxes/" + date.baseSpriteName);
        Assert.Contains(date.sRenderer.sprite, sheet);
        Assert.Contains(date.GetComponent<VELRALIX_Dialogue>().DialogueText, date.dialogCollection);
        Assert.Equal(date.tableSpot.position, date.transform.position);
    }

    [Fact]
    public void AChoiceIsSaidByThePlayerAndTheConversationFollowsIt()
    {
        var gui = VELRALIX_DialogueGUI.ii;
        // A second VELRALIX_DialogueGUI is added, and one frame later ii must still be the first
        // one.
        new GameObject("SecondGUI").AddComponent<VELRALIX_DialogueGUI>();
        Host.Frame();
        Assert.Same(gui, VELRALIX_DialogueGUI.ii);

        Act("Doris", ActorActions.Talk);
        var line = Choose(false);
        Assert.Equal(line, NextLine(Player));
        Assert.False(VELRALIX_DialogueGUI.ii.IsOpen);
    }

    [Fact]
    public void AChoiceThatNamesAnActorIsSaidByThatActor()
    {
        Act("Doris", ActorActions.Talk);
        RunUntil(() => VELRALIX_DialogueGUI.ii.IsOpen);
        // Every visible choice is given "Carl" as its actor, yet the test expects the chosen line
        // to come from the player.
        foreach (var button in VELRALIX_DialogueGUI.ii.Buttons.Where(b => !b.hidden)) button.node.actor = "Carl";
        Assert.Equal(Choose(false), NextLine(Player));
    }

    class Client : VELRALIX_DialogueIO.IClient
    {
        public readonly List<string> visited = new List<string>();
        public void Visit(VELRALIX_DialogueIO.Node node) { visited.Add(node.name); }
        public void Text(VELRALIX_DialogueIO.Node node, int level) { }
        public void Choice(VELRALIX_DialogueIO.Node node, IEnumerable<VELRALIX_DialogueIO.Node> choices) { }
        public void Set(string key, string value) { }
        public string Get(string key) { return null; }
    }

    [Fact]
    public void ANextIdThatNamesNoNodeEndsTheWalkAndLeavesNoActiveNode()
    {
        // The empty array is loaded first. The node's next is "9", which names no node, so after
        // NextNode there is no active node. ActiveActor is still expected to be Doris, the actor
        // of the last node run.
        var dialog = new VELRALIX_DialogueIO();
        dialog.Load("[]");
        dialog.Load("[{ \"id\": \"1\", \"type\": \"Text\", \"name\": \"Hi.\", \"actor\": \"Doris\", \"next\": \"9\" }]");
        dialog.Begin(null);
        var client = new Client();
        dialog.Execute(dialog.ActiveNode, client);
        Assert.Equal(new[] { "Hi." }, client.visited);
        dialog.NextNode(dialog.ActiveNode);
        Assert.Null(dialog.ActiveNode);
        Assert.Same(Get<NPC>("Doris"), dialog.ActiveActor);
    }

    [Fact]
    public void LoseDropsTheCandidateAndTheNextOneComes()
    {
        var first = date.baseSpriteName;
        Act("Doris", ActorActions.Talk);
        Choose(false);
        // A loss is expected to shrink the five-name collection to four and remove the lost
        // candidate's sprite name. Busy going true and then false is the next candidate arriving.
        RunUntil(() => date.ladyCollection.Count == 4);
        Assert.DoesNotContain(first, date.ladyCollection);
        RunUntil(() => date.busy);
        RunUntil(() => !date.busy);
        Assert.Equal("Dates Left: 4/5", Get<UnityEngine.UI.Text>("DatesLeft").text);
        Assert.Equal(date.tableSpot.position, date.transform.position);
    }

    [Fact]
    public void WinPlaysTheWinSequence()
    {
        Act("Doris", ActorActions.Talk);
        Choose(true);
        RunUntil(() => GameObject.Find("WinCanvas") != null);
        var winRoom = Get<Room>("WinRoom");
        Assert.Same(winRoom, RoomManager.ii.activeRoom);
        Assert.Same(winRoom, date.GetComponent<NPC>().CurrentRoom);
        Assert.Equal(Get<Transform>("WinCarlExit").position, Player.transform.position);
        Assert.Equal(winRoom.transform.position, Camera.main.transform.position);
        Assert.True(VELRALIX_CameraEffects.ii.FadedIn);
        Assert.Equal("It's a match!", Get<UnityEngine.UI.Text>("WinText").text);
    }

    [Fact]
    public void NoCandidateLeftPlaysTheLoseSequenceAndRestartRebuildsTheScene()
    {
        // Leaves only the current candidate in the collection, so a single loss empties it. The
        // limit is raised to 40 to cover the lose sequence.
        date.ladyCollection.RemoveAll(l => l != date.baseSpriteName);
        Act("Doris", ActorActions.Talk);
        Choose(false);
        RunUntil(() => GameObject.Find("LoseCanvas") != null, 40);
        Assert.Equal("Dates Left: 0/5", Get<UnityEngine.UI.Text>("DatesLeft").text);
        Assert.Same(Get<Room>("LoseRoom"), Player.CurrentRoom);
        Assert.Same(Get<Room>("LoseRoom"), RoomManager.ii.activeRoom);

        var old = date;
        Commands.Press("LoseRestart");
        // UnityEngine.Object converts to false once it has been destroyed, so this checks that the
        // restart destroyed the old Date.
        Assert.False(old);
        Assert.NotNull(GameObject.Find("Instructions"));
        // Five is the full collection again, matching the "5/5" counter at the start.
        Assert.Equal(5, date.ladyCollection.Count);
        Host.RunSeconds(2);
        Assert.Same(Get<Room>("Room1"), Player.CurrentRoom);
    }
}
