// Starts the game on the example's scene and drives it as the example does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly string dir;
    public readonly List<string> log = new List<string>();

    Play(string dir)
    {
        this.dir = dir;
        Debug.output = line => log.Add(line);
        // A new process: DataManager starts empty.
        if (!ReferenceEquals(StatManagerScript.statDB, null))
            typeof(DataManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Runner.Start(dir);
    }

    /// <summary>A new game in a new save folder.</summary>
    public static Play New() { return new Play(Path.Combine(Path.GetTempPath(), "tycoon-test-" + Guid.NewGuid().ToString("N"))); }

    /// <summary>A new game with the tutorial skipped (and so saved).</summary>
    public static Play Skipped()
    {
        Play p = New();
        p.Tap("TutorialPanel", "SkipTutorial");
        p.Tap("AttendancePanel", "ClosePanel");
        p.Wait(1);
        return p;
    }

    /// <summary>The next start with the same save folder.</summary>
    public Play Restart() { return new Play(dir); }

    public void Wait(float seconds) { Runner.Wait(seconds); }
    public void Tap(string path, string method, string arg = null) { Runner.Tap(path, method, arg); }
    public string Show(string path) { return Runner.Show(path); }
    public T Get<T>(string path) where T : Component { return Runner.Find(path).GetComponent<T>(); }

    public static DataManager Data { get { return DataManager.Instance; } }
    public static GameData Game { get { return DataManager.Instance.gameData; } }

    public void NoException() { Assert.DoesNotContain(log, l => l.StartsWith("Exception")); }
}

public static class PlayExtensions
{
    /// <summary>Puts product 0 on Factory[ 0 ] through its rail's product button.</summary>
    public static Play WithProduct(this Play p)
    {
        p.Tap("Factory[ 0 ]/MakeRail", "OpenAssignProduct");
        p.Tap("ProductGridItem[ 0 ]", "HideAndAssignProduct");
        p.Tap("FactoryInfo", "ClosePanel");
        return p;
    }

    /// <summary>Puts the first unassigned alba on the rail through the rail's alba button.</summary>
    public static Play WithAlba(this Play p, string rail)
    {
        p.Tap(rail, "OpenAssignAlbaOne");
        p.Tap("AlbaMngGridItem[ 0 ]", "AssignAlbaToRail");
        p.Tap("FactoryInfo", "ClosePanel");
        return p;
    }
}
