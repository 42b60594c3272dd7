using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One line of the player's show: an object, its world position and what it shows.</summary>
public record Shown(int Depth, int Id, string Name, float X, float Y, string Rest);

/// <summary>Drives the player by its typed commands, as a user does, and reads what it prints.</summary>
public static class Play
{
    public static string Dir;

    public static string Open(int scene, string dir = null)
    {
        Dir = dir ?? Directory.CreateTempSubdirectory().FullName;
        return Capture(() => Player.Open(scene, Dir));
    }

    public static string Do(params string[] commands) => Capture(() => { foreach (string c in commands) Player.Run(c); });

    static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(old); }
        return output.ToString();
    }

    public static Shown[] Show() => Do("show").Split('\n').Select(l => Regex.Match(l, @"^( *)(\d+) (.+?) \((\S+), (\S+)\)(.*)$"))
        .Where(m => m.Success).Select(m => new Shown(m.Groups[1].Length / 2, int.Parse(m.Groups[2].Value), m.Groups[3].Value,
            float.Parse(m.Groups[4].Value), float.Parse(m.Groups[5].Value), m.Groups[6].Value.Trim())).ToArray();

    public static Shown[] All(string name) => Show().Where(s => s.Name == name).ToArray();

    public static int Id(string name, int nth = 0) => All(name)[nth].Id;

    /// <summary>From the menu on a fresh data folder: names a new tree, which opens the tree editor.</summary>
    public static void NewTree(string name)
    {
        Open(0);
        Do("type " + Id("Name") + " " + name);
    }

    /// <summary>Presses on object id at the screen point over world point (x, y), and releases.</summary>
    public static void Place(int id, float x, float y) => Do($"press {x + 400} {y + 300} {id}", "release");

    /// <summary>Clicks Add on the nth task (or node) shown and places the new one at world point (x, y).</summary>
    public static int Add(int nth, float x, float y, string copy = "Task(Clone)")
    {
        Do("click " + Id("Add", nth));
        int added = All(copy).Last().Id;
        Place(added, x, y);
        return added;
    }
}
