using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using VELRALIX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the demo scene afresh, as the example does, and keeps what was logged.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly List<string> logs = new List<string>();
    readonly Application.LogCallback callback;

    protected SceneTest()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        UnityEngine.Random.InitState(1);
        callback = (message, stack, type) => logs.Add(type + ": " + message);
        Application.logMessageReceived += callback;
        DemoScene.Start();
        Host.RunSeconds(2);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= callback;
        Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
    }

    protected static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static VELRALIX_Player Player { get { return VELRALIX_Player.ii; } }

    protected static void PressVerb(ActorActions action)
    {
        Commands.Press("PopupButton" + Player.FocusedObject.allowedActions.IndexOf(action));
    }

    /// <summary>Clicks the object and presses the popup button of the verb.</summary>
    protected static void Act(string target, ActorActions action)
    {
        Commands.Click(target, 0);
        PressVerb(action);
    }

    protected static void EnterRoom2()
    {
        Player.transform.position = new Vector3(30, -3);
        RoomManager.ii.LoadRoom(Get<Room>("Room2"));
        Host.RunSeconds(2);
    }

    /// <summary>Runs frames until the condition holds, clicking to skip speech on the way.</summary>
    protected static void RunUntil(Func<bool> condition, float seconds = 30, bool skipSpeech = true)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
        {
            if (skipSpeech && VELRALIX_GameState.ii.SOMEONETALKING && i % 20 == 0) Host.PressMouseButton(0);
            Host.Frame();
        }
        Assert.True(condition(), "condition not reached in " + seconds + " s");
    }

    /// <summary>Runs the action with the machine's culture set to one that writes decimals with a comma.</summary>
    protected static void InCommaDecimalCulture(Action action)
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            action();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>Waits until the speaker's text holds something, and returns it whole.</summary>
    protected static string NextLine(Actor actor)
    {
        RunUntil(() => actor.speechTextUI.text != "", 10, false);
        Host.PressMouseButton(0);
        Host.RunSeconds(0.1f);
        string line = actor.speechTextUI.text;
        Host.PressMouseButton(0);
        Host.RunSeconds(0.2f);
        return line;
    }
}
