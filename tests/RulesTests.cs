/*
 * Checks the game's core rules against the demo scene: grid pathfinding in WalkableArea, the
 * speech-string helpers in Utilities, and the PCParser data reader. The path tests read the node
 * list FindPath leaves in grid.path. They then either compare node positions with the table's
 * collider bounds or add up the segment lengths. The parser test runs under a culture that writes
 * decimals with a comma, so its float check shows the value typing does not follow the machine's
 * culture.
 */
using System.IO;
using System.Linq;
using IOU;
using UnityEngine;
using VELRALIX;
using Xunit;

/// <summary>
/// The rules the game rests on in its own types: pathfinding, speech formatting, the data
/// parser and its value typing.
/// </summary>
public class RulesTests : SceneTest
{
    [Fact]
    public void FindPathGoesAroundTheUnwalkableTable()
    {
        var table = Get<BoxCollider2D>("Table").bounds;
        WalkableArea.ii.FindPath(new Vector2(-4, -3), new Vector2(2, -3));
        var path = WalkableArea.ii.grid.path;
        // The path must have more than ten nodes and end within half a unit of the goal. No node
        // may lie strictly inside the table's bounds, and every node must be walkable.
        Assert.True(path.Count > 10);
        Assert.True(Vector2.Distance(path.Last().worldPosition, new Vector2(2, -3)) < 0.5f);
        Assert.DoesNotContain(path, n => n.worldPosition.x > table.min.x && n.worldPosition.x < table.max.x
            && n.worldPosition.y > table.min.y && n.worldPosition.y < table.max.y);
        Assert.All(path, n => Assert.True(n.walkable));
    }

    [Fact]
    public void FindPathToAnUnwalkableSpotEndsAtAWalkableNodeTowardIt()
    {
        // The goal at x = -1 is under the table, so the path instead stops at a walkable node
        // between x = -3 and x = -1.5.
        WalkableArea.ii.FindPath(new Vector2(-6, -3), new Vector2(-1, -3));
        var end = WalkableArea.ii.grid.path.Last();
        Assert.True(end.walkable);
        Assert.True(end.worldPosition.x < -1.5f && end.worldPosition.x > -3);
    }

    [Fact]
    public void FindPathTakesTheShortestWayRoundANodeMadeUnwalkable()
    {
        var grid = WalkableArea.ii.grid;
        // Blocking the single node at (-3.25, -3.25) forces a detour on the way from (-5.75,
        // -3.75).
        grid.GetNodeFromWorldPoint(new Vector2(-3.25f, -3.25f)).walkable = false;
        var start = new Vector2(-5.75f, -3.75f);
        WalkableArea.ii.FindPath(start, new Vector2(-2.75f, -3.25f));
        // Each step's length is added from the start point. Five straight steps of 0.5 plus one
        // diagonal of sqrt(0.5), about 0.707, give about 3.207, and the path must match this to
        // three decimals.
        float length = 0;
        foreach (var node in grid.path)
        {
            length += Vector2.Distance(start, node.worldPosition);
            start = node.worldPosition;
        }
        Assert.Equal(5 * 0.5f + Mathf.Sqrt(0.5f), length, 3);
    }

    [Fact]
    public void FormatMessageReplacesTheFocusedAndSelectedObjectsVariables()
    {
        // With no object, the variable text is returned unchanged.
        Assert.Equal("%FOBJ% stays", Utilities.FormatMessage("%FOBJ% stays", null));
        var door = Get<InteractiveObject>("Door");
        door.friendlyName = "red door";
        // The expected line shows %SEL% and %FSEL% giving the selected item's name, %ART% the
        // article, %FOBJ% the friendly name, %OBJ% the object name and %STATE% the door's Locked
        // state.
        Player.SelectedInventoryObject = Get<VELRALIX_Item>("Key");
        Assert.Equal("Use Key (Key) on the red door (Door), Locked",
            Utilities.FormatMessage("Use %SEL% (%FSEL%) on %ART% %FOBJ% (%OBJ%), %STATE%", door));
        // With the variable name set to empty, a message containing no variables still comes back
        // unchanged.
        VELRALIX_Defaults.ii.FocusedObjNameVariable = "";
        Assert.Equal("Door", Utilities.FormatMessage("Door", door));
    }

    [Fact]
    public void SplitStringAndEmotionTagsMakeBubbles()
    {
        // Three newline-separated lines give three segments.
        var segments = Utilities.splitString("[happy] Hello!\nPlain [SAD]\n[nobody] text");
        Assert.Equal(3, segments.Length);
        // A leading tag sets the prefix emotion and a trailing tag the suffix emotion. The
        // uppercase SAD tag still matches. A tag naming no emotion stays in the text and leaves
        // the emotion normal.
        var first = Utilities.GetEmotions(segments[0]);
        Assert.Equal(ActorEmotions.happy, first.prefixEmotion);
        Assert.Equal(ActorEmotions.normal, first.suffixEmotion);
        Assert.Equal("Hello!", first.formattedMessage);
        var second = Utilities.GetEmotions(segments[1]);
        Assert.Equal(ActorEmotions.sad, second.suffixEmotion);
        Assert.Equal("Plain", second.formattedMessage);
        var third = Utilities.GetEmotions(segments[2]);
        Assert.Equal(ActorEmotions.normal, third.prefixEmotion);
        Assert.Equal("[nobody] text", third.formattedMessage);
        // The animator ID comes from the defaults map, which gives 2 for sad. Once that entry is
        // removed, the ID falls back to the enum's own integer value.
        Assert.Equal(2, Utilities.GetActorEmotionAnimatorID(ActorEmotions.sad));
        VELRALIX_Defaults.ii.ActorEmotionAnimatorID.Remove(ActorEmotions.sad);
        Assert.Equal((int)ActorEmotions.sad, Utilities.GetActorEmotionAnimatorID(ActorEmotions.sad));
    }

    [Fact]
    public void ReadingTimeIsKeptBetweenTheBounds()
    {
        // Six words give 2, a single word is raised to the lower bound of 1, and thirty words are
        // capped at 4.
        Assert.Equal(2f, Utilities.GetWordsPerSecond("one two three four five six"));
        Assert.Equal(1f, Utilities.GetWordsPerSecond("hi"));
        Assert.Equal(4f, Utilities.GetWordsPerSecond(string.Join(" ", Enumerable.Repeat("word", 30))));
    }

    [Fact]
    public void PCParserTypesEachValue()
    {
        var file = Path.GetTempFileName();
        // The file holds a comment line, a header, an opening brace, four comma-separated
        // key=value pairs and a closing brace.
        File.WriteAllText(file, "// comment\nEntry\n{\nCount=3, Ratio=0.5, On=true, Name=Some text\n}\n");
        var values = new DataContainer();
        string header = null;
        int closed = 0;
        // The callbacks receive the header, a no-op, a counter and each key/value pair, and the
        // counter must reach exactly one.
        InCommaDecimalCulture(() => PCParser.ParseDataFile(file, h => header = h, () => { }, () => closed++, (k, v) => values[k] = v));
        Assert.Equal("Entry", header);
        Assert.Equal(1, closed);
        // Each value's type is taken from its text: 3 is INT, 0.5 is FLOAT even under the comma
        // culture, true is BOOL, and anything else is STRING with its inner space kept.
        Assert.Equal(DATA_TYPE.INT, values["Count"].Type);
        Assert.Equal(3, (int)values["Count"]);
        Assert.Equal(DATA_TYPE.FLOAT, values["Ratio"].Type);
        Assert.Equal(0.5f, (float)values["Ratio"]);
        Assert.Equal(DATA_TYPE.BOOL, values["On"].Type);
        Assert.True((bool)values["On"]);
        Assert.Equal(DATA_TYPE.STRING, values["Name"].Type);
        Assert.Equal("Some text", (string)values["Name"]);
    }
}
