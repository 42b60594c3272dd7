/*
 * Drives the task-tree editor through typed commands after naming a new tree from the menu, then
 * checks positions, lines, save files and camera state from the printed show list. The tests cover
 * adding and placing child tasks, keeping description and completion through Save and Load,
 * removing subtrees, clearing a save, dragging tasks together with their subtrees, panning and
 * zooming the camera, and going back to the menu and in again. The root task starts at world (0,
 * 200), and screen point (x, y) is world point (x - 400, y - 300). Loaded tasks, the root among
 * them, come back named "Task(Clone)".
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TreeTests
{
    static (float, float)[] Positions(string name) => Play.All(name).Select(s => (s.X, s.Y)).ToArray();

    [Fact]
    public void T1_AddMakesAJoinedChildThatFollowsThePointerUntilPlaced()
    {
        Play.NewTree("t1");
        // Moving to screen (500, 400) drags the still unplaced child to world (100, 100).
        Play.Do("click " + Play.Id("Add"), "move 500 400");
        Shown child = Play.All("Task(Clone)").Single();
        Assert.Equal((100f, 100f), (child.X, child.Y));
        // After press and release, the move to (700, 500) must not carry the child along.
        Play.Do("press 500 400 " + child.Id, "release", "move 700 500");
        Play.Add(0, -100, 100);
        Assert.Equal(new[] { (100f, 100f), (-100f, 100f) }, Positions("Task(Clone)"));
        // These are line midpoints: root (0, 200) to (-100, 100) gives (-50, 150), and root to
        // (100, 100) gives (50, 150).
        Assert.Equal(new[] { (-50f, 150f), (50f, 150f) }, Positions("Line(Clone)").OrderBy(p => p));
    }

    [Fact]
    public void T2_DescriptionAndCompletionAreKeptThroughSaveAndLoad()
    {
        Play.NewTree("t2");
        Play.Add(0, 0, 100);
        // Index 1 picks the child's fields. The root's Complete is toggled here and once more
        // below, so it ends up off.
        Play.Do("type " + Play.Id("Description", 1) + " buy milk", "toggle " + Play.Id("Complete", 1), "toggle " + Play.Id("Complete"));
        Play.Do("toggle " + Play.Id("Complete"));
        Assert.Equal(new[] { false, true }, Object.FindObjectsOfType<Task>().Select(t => t.getTaskStatus()));
        Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Load"));
        // Rest shows the text in quotes, so the root's empty description appears as two quote
        // marks.
        Assert.Equal(new[] { "\"\"", "\"buy milk\"" }, Play.All("Description").Select(d => d.Rest));
        Assert.Equal(new[] { "off", "on" }, Play.All("Complete").Select(d => d.Rest));
    }

    [Fact]
    public void T3_RemoveTakesTheSubtreeAndSaveLoadGivesBackWhatRemains()
    {
        Play.NewTree("t3");
        Play.Add(0, -100, 100);
        Play.Add(0, 100, 100);
        // Add index 2 is B's, so B gets the child at (100, 0). Add index 1 is A's.
        Play.Add(2, 100, 0);
        Play.Add(1, -100, 0);
        // Remove index 0 takes A at (-100, 100) together with its child, leaving B, B's child and
        // their two lines.
        Play.Do("click " + Play.Id("Remove"));
        Assert.Equal(new[] { (100f, 100f), (100f, 0f) }, Positions("Task(Clone)"));
        Assert.Equal(2, Play.All("Line(Clone)").Length);
        Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Load"));
        // After a load the root is a clone too, so it is listed first at (0, 200).
        Assert.Equal(new[] { (0f, 200f), (100f, 100f), (100f, 0f) }, Positions("Task(Clone)"));
        // Add index 2 now belongs to the task at (100, 0), so the new task hangs below it and its
        // line midpoint is (150, 0).
        Play.Add(2, 200, 0);
        Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Load"));
        Assert.Equal(new[] { (0f, 200f), (100f, 100f), (100f, 0f), (200f, 0f) }, Positions("Task(Clone)"));
        Assert.Equal(new[] { (50f, 150f), (100f, 50f), (150f, 0f) }, Positions("Line(Clone)").OrderBy(p => p));
    }

    [Fact]
    public void T4_SaveWritesTheWholeTree()
    {
        Play.NewTree("t4");
        Play.Add(0, 0, 100);
        Play.Add(0, 100, 100);
        Play.Do("click " + Play.Id("Save"));
        using BinaryReader saved = new BinaryReader(File.OpenRead(Play.Dir + "/Saves/t4.txt"));
        // Only the first Int32 of the file is checked: with the root and two children it must
        // equal 3 + 1.
        Assert.Equal(3 + 1, saved.ReadInt32());
    }

    [Fact]
    public void T5_LoadRebuildsTheSavedTree_AndLeavesANeverSavedOneAlone()
    {
        Play.NewTree("t5");
        Play.Do("click " + Play.Id("Load"));
        // Loading a tree that was never saved leaves just the root.
        Assert.Single(Play.All("Task"));
        Play.Add(0, 0, 100);
        Assert.DoesNotContain("Error", Play.Do("type " + Play.Id("Description", 1) + " first", "toggle " + Play.Id("Complete", 1), "click " + Play.Id("Save")));
        // Snapshots the whole show list after the save, with "(Clone)" stripped, because loaded
        // tasks are clones and the first root is not.
        var saved = Play.Show().Select(s => (s.Name.Replace("(Clone)", ""), s.X, s.Y, s.Rest)).ToArray();

        Play.Add(1, 300, -100);
        Play.Place(Play.Id("Task(Clone)"), -200, 0);
        // Load must drop the unsaved third task and undo the move, so the list matches the
        // snapshot exactly.
        Play.Do("click " + Play.Id("Load"));
        Assert.Equal(saved, Play.Show().Select(s => (s.Name.Replace("(Clone)", ""), s.X, s.Y, s.Rest)));
    }

    [Fact]
    public void T6_ClearEmptiesTheSaveSoTheTreeOpensEmpty()
    {
        Play.NewTree("t6");
        Play.Add(0, 0, 100);
        Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Clear"));
        Assert.Equal(0, new FileInfo(Play.Dir + "/Saves/t6.txt").Length);
        Play.Do("click " + Play.Id("Menu"));
        // Reopening the tree from its menu item after Clear gives the root alone.
        Play.Do("click " + Play.Id("TreeItem(Clone)"));
        Assert.Single(Play.All("Task"));
        Assert.Empty(Play.All("Task(Clone)"));
    }

    [Fact]
    public void T7_DraggingATaskMovesItNotTheCamera()
    {
        Play.NewTree("t7");
        // The press at screen (400, 500) hits the root at world (0, 200). Moving to (500, 500)
        // drags it to (100, 200), and the move after release changes nothing.
        Play.Do("press 400 500 " + Play.Id("Task"), "move 500 500", "release", "move 600 600");
        Assert.Equal(new[] { (100f, 200f) }, Positions("Task"));
        Assert.Equal(new[] { (0f, 0f) }, Positions("Main Camera"));
    }

    [Fact]
    public void T8_DraggingATaskCarriesItsSubtree_AndTheRootCanBeReleased()
    {
        Play.NewTree("t8");
        Play.Add(0, 0, 100);
        Play.Add(1, 0, 0);
        // Dragging the root by (100, -50) shifts its child and grandchild by the same amount.
        Play.Do("press 400 500 " + Play.Id("Task"), "move 500 450");
        Assert.Equal(new[] { (100f, 150f), (100f, 50f), (100f, -50f) }, Positions("Task").Concat(Positions("Task(Clone)")));
        Assert.DoesNotContain("Error", Play.Do("release", "move 0 0"));
        // Depths 2, 3 and 4 show each task nested under its parent, and the release keeps all
        // positions.
        Assert.Equal(new[] { (2, 100f, 150f), (3, 100f, 50f), (4, 100f, -50f) }, Play.Show().Where(s => s.Name.StartsWith("Task")).Select(s => (s.Depth, s.X, s.Y)));
    }

    [Fact]
    public void T9_LinesFollowTheirTasks()
    {
        Play.NewTree("t9");
        int child = Play.Add(0, 0, 100);
        // The child sits 100 below the root, so the line reports length 100 at angle -90.
        Assert.Equal("length 100 angle -90", Play.All("Line(Clone)")[0].Rest);
        Play.Place(child, 200, 200);
        Shown line = Play.All("Line(Clone)")[0];
        // With the child moved level with the root at (200, 200), the line sits midway at (100,
        // 200) with length 200 and angle 0.
        Assert.Equal((100f, 200f, "length 200 angle 0"), (line.X, line.Y, line.Rest));
    }

    [Fact]
    public void T10_DraggingEmptySpacePans_WheelAndPinchZoomWithinLimits()
    {
        Play.NewTree("t10");
        // Pressing empty space and moving 100 screen points right moves the camera 100 world units
        // left at size 300.
        Play.Do("press 400 300", "move 500 300", "release");
        Assert.Equal("0 Main Camera (-100, 0) size 300", Camera());
        Play.Do("scroll 10");
        Assert.EndsWith("size 200", Camera());
        // A large negative scroll stops at size 2000.
        Play.Do("scroll -1000");
        Assert.EndsWith("size 2000", Camera());
        // Two touches that spread from 200 to 400 points apart zoom in, and the size ends at 1.
        Play.Do("touch 300 300 500 300", "touch 200 300 600 300", "lift");
        Assert.EndsWith("size 1", Camera());
    }

    static string Camera()
    {
        Shown c = Play.All("Main Camera")[0];
        return $"{c.Depth} {c.Name} ({c.X}, {c.Y}) {c.Rest}";
    }

    [Fact]
    public void T11_BackToTheMenuAndInAgain_SaveAndLoadStillWork()
    {
        Play.NewTree("t11");
        Play.Add(0, 0, 100);
        Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Menu"));
        Play.Do("click " + Play.Id("TreeItem(Clone)"));
        Play.Add(0, 100, 100);
        Assert.DoesNotContain("Error", Play.Do("click " + Play.Id("Save"), "click " + Play.Id("Load")));
        // Three clones are expected: the loaded root, the saved child, and the child added after
        // coming back.
        Assert.Equal(3, Play.All("Task(Clone)").Length);
    }

    [Fact]
    public void L1_TheCanvasRaycasterSortsByItsSortOrder()
    {
        Play.NewTree("l1");
        WorldRaycaster raycaster = Object.FindObjectsOfType<WorldRaycaster>().Single();
        // SortOrder is private, so reflection sets it, and sortOrderPriority read through the base
        // type must return that value.
        typeof(WorldRaycaster).GetField("SortOrder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(raycaster, 7);
        Assert.Equal(7, ((GraphicRaycaster)raycaster).sortOrderPriority);
    }
}
