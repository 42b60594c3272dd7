/*
 * Tests the main menu scene, scene 0: one list item per saved tree file, naming a new tree,
 * opening a saved tree, removing a save and exiting. Some tests start from a data folder made by
 * SavesWith, and all drive the game with command strings in the player's format, such as type,
 * click and press.
 */
using System.IO;
using System.Linq;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Makes a new temporary folder whose Saves subfolder holds one empty .txt file per name, and
    /// returns that folder. For example, garden and week.1 give Saves/garden.txt and
    /// Saves/week.1.txt.
    /// </summary>
    static string SavesWith(params string[] trees)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(dir + "/Saves");
        foreach (string tree in trees) File.WriteAllText(dir + "/Saves/" + tree + ".txt", "");
        return dir;
    }

    [Fact]
    public void M1_ListsOneItemPerSavedTree_DottedNamesWhole_NoneOnAFreshFolder()
    {
        Play.Open(0, SavesWith("garden", "week.1"));
        Assert.Equal(2, Play.All("TreeItem(Clone)").Length);
        // Labels are sorted before comparing, so the order in which the files are listed does not
        // matter.
        Assert.Equal(new[] { "\"garden\"", "\"week.1\"" }, Play.All("Label").Select(l => l.Rest).OrderBy(n => n));

        Assert.DoesNotContain("Error", Play.Open(0));
        Assert.Empty(Play.All("TreeItem(Clone)"));
    }

    [Fact]
    public void M2_NamingATreeOnAFreshFolderMakesAnEmptySaveAndOpensIt_ContinueOpensToo()
    {
        Play.Open(0);
        // An empty name must create no save and must leave the game on the menu.
        Play.Do("type " + Play.Id("Name"));
        Assert.Empty(Directory.GetFiles(Play.Dir + "/Saves"));
        Assert.Empty(Play.All("TreeController"));

        Play.Do("type " + Play.Id("Name") + " groceries");
        Assert.Equal("", File.ReadAllText(Play.Dir + "/Saves/groceries.txt"));
        Assert.Single(Play.All("TreeController"));
        // Only the root task exists, named Task because Copy restores the prefab name; tasks added
        // later are named Task(Clone).
        Assert.Single(Play.All("Task"));
        Assert.Empty(Play.All("Task(Clone)"));

        Play.Do("click " + Play.Id("Menu"));
        Play.Do("click " + Play.Id("Continue"));
        Assert.Single(Play.All("TreeController"));
    }

    [Fact]
    public void M3_ClickingASavedTreeOpensItsTasks()
    {
        Play.Open(0);
        Play.Do("type " + Play.Id("Name") + " week.1");
        Play.Do("click " + Play.Id("Add"));
        Play.Do("press 400 400 " + Play.Id("Task(Clone)"), "release", "type " + Play.Id("Description", 1) + " milk");
        Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Menu"));
        Play.Do("click " + Play.Id("TreeItem(Clone)"));
        Assert.Equal(new[] { (0f, 200f), (0f, 100f) }, Play.All("Task(Clone)").Select(t => (t.X, t.Y)));
        Assert.Contains(Play.All("Description"), d => d.Rest == "\"milk\"");
    }

    [Fact]
    public void M4_RemoveDeletesTheSaveAndDropsTheItem()
    {
        Play.Open(0, SavesWith("garden", "house"));
        Shown garden = Play.All("Label").Single(l => l.Rest == "\"garden\"");
        Shown[] shown = Play.Show();
        // The TreeItem prefab adds its Label before its Remove button, so in the printed order the
        // remove button comes right after the garden label.
        Play.Do("click " + shown[System.Array.IndexOf(shown, garden) + 1].Id);
        Assert.False(File.Exists(Play.Dir + "/Saves/garden.txt"));
        Assert.True(File.Exists(Play.Dir + "/Saves/house.txt"));
        Assert.Equal("\"house\"", Play.All("Label").Single().Rest);
    }

    [Fact]
    public void M5_ExitEndsThePlayer()
    {
        Play.Open(0);
        Play.Do("click " + Play.Id("Exit"));
        Assert.True(UnityEngine.Application.quitting);
    }
}
