/*
 * Checks the node scene (scene 2) through typed commands: adding joined child nodes that follow
 * the pointer, removing a node with its subtree and lines, writing one save file per node, and
 * reloading. Each test starts a fresh player in its own temporary folder. The end of N4 reopens
 * the scene in the same folder to read what was saved. Screen point (x, y) is world point (x -
 * 400, y - 300), so "move 500 400" is world (100, 100).
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class NodeTests
{
    /// <summary>
    /// Lists the root first, then the clones in show order, which for these trees is creation order
    /// (A, B, C) rather than the pre-order of the save files.
    /// </summary>
    static (float, float)[] Nodes() => Play.All("Node").Concat(Play.All("Node(Clone)")).Select(s => (s.X, s.Y)).ToArray();

    /// <summary>Root (0, 200) with children A (-100, 100) and B (100, 100), and A's child C (-100, 0).</summary>
    static void Tree()
    {
        Play.Open(2);
        Play.Add(0, -100, 100, "Node(Clone)");
        Play.Add(0, 100, 100, "Node(Clone)");
        // Add index 1 is A's button, so C becomes A's child.
        Play.Add(1, -100, 0, "Node(Clone)");
    }

    [Fact]
    public void N1_AddMakesJoinedChildNodesThatFollowThePointer()
    {
        Play.Open(2);
        // After the click the new node follows the pointer, so the move puts it at world (100,
        // 100) before any press.
        Play.Do("click " + Play.Id("Add"), "move 500 400");
        Assert.Equal(new[] { (0f, 200f), (100f, 100f) }, Nodes());
        // Press and release drop the node, so the later move to (0, 0) must leave it where it is.
        Play.Do("press 500 400 " + Play.Id("Node(Clone)"), "release", "move 0 0");
        Play.Add(0, -100, 100, "Node(Clone)");
        // Add index 1 belongs to the first clone at (100, 100), so this node hangs below it.
        Play.Add(1, 100, 0, "Node(Clone)");
        Assert.Equal(new[] { (0f, 200f), (100f, 100f), (-100f, 100f), (100f, 0f) }, Nodes());
        // Each line sits midway between its two nodes: root to (-100, 100) gives (-50, 150), root
        // to (100, 100) gives (50, 150), and (100, 100) to (100, 0) gives (100, 50).
        Assert.Equal(new[] { (-50f, 150f), (50f, 150f), (100f, 50f) }, Play.All("Line(Clone)").Select(l => (l.X, l.Y)).OrderBy(p => p));
    }

    [Fact]
    public void N2_RemoveTakesTheNodeItsSubtreeAndTheirLines()
    {
        Tree();
        // Remove index 1 belongs to A, and C goes with it, leaving only the root-to-B line at (50,
        // 150).
        Play.Do("click " + Play.Id("Remove", 1));
        Assert.Equal(new[] { (0f, 200f), (100f, 100f) }, Nodes());
        Assert.Equal((50f, 150f), Play.All("Line(Clone)").Select(l => (l.X, l.Y)).Single());

        // Removing through the manager directly, without the button, must also clear the remaining
        // clone and its line.
        Object.FindObjectsOfType<TaskNodeManager>()[0].removeTask(Object.FindObjectsOfType<TaskNode>()[1]);
        Assert.Equal(new[] { (0f, 200f) }, Nodes());
        Assert.Empty(Play.All("Line(Clone)"));
    }

    [Fact]
    public void N3_EverySaveWritesOneFileALiveNodeInPreOrderFrom0()
    {
        Tree();
        Play.Do("key S");
        // Files are numbered by a pre-order walk, so C at (-100, 0) comes right after its parent
        // A.
        Assert.Equal(new[] { (0f, 200f), (-100f, 100f), (-100f, 0f), (100f, 100f) }, Saved(4));
        Play.Do("click " + Play.Id("Remove", 1), "key S");
        Assert.Equal(new[] { (0f, 200f), (100f, 100f) }, Saved(2));
    }

    /// <summary>
    /// Reads files 0 to count - 1 from data/nodes and keeps the first two position components.
    /// </summary>
    static (float, float)[] Saved(int count) => Enumerable.Range(0, count)
        .Select(n => TaskNodeData.read(new BinaryReader(new MemoryStream(File.ReadAllBytes(Play.Dir + "/data/nodes/" + n + ".pog")))).mPosition)
        .Select(p => (p[0], p[1])).ToArray();

    [Fact]
    public void N4_ReloadPutsEveryNodeWhereTheLastSaveHadIt()
    {
        Tree();
        // Reloading before any save only prints the message and leaves the tree as built.
        Assert.Contains("Save file not found", Play.Do("key R"));
        Assert.Equal(new[] { (0f, 200f), (-100f, 100f), (100f, 100f), (-100f, 0f) }, Nodes());

        Play.Do("key S");
        Play.Place(Play.Id("Node"), 0, 300);
        Play.Place(Play.Id("Node(Clone)", 1), 200, 100);
        Play.Do("key R");
        // Moves made after the save are undone by the reload.
        Assert.Equal(new[] { (0f, 200f), (-100f, 100f), (100f, 100f), (-100f, 0f) }, Nodes());

        Play.Place(Play.Id("Node(Clone)", 2), -200, 0);
        Play.Do("key S");
        Play.Place(Play.Id("Node(Clone)", 2), -300, 0);
        Play.Do("key R");
        // Only the last save counts, so the move to -300 is undone back to -200.
        Assert.Equal(new[] { (0f, 200f), (-100f, 100f), (100f, 100f), (-200f, 0f) }, Nodes());

        Play.Do("click " + Play.Id("Remove", 1), "key S");
        // After the save without A's subtree, B is the only remaining clone.
        Play.Place(Play.Id("Node(Clone)"), 200, 0);
        Play.Do("key R");
        Assert.Equal(new[] { (0f, 200f), (100f, 100f) }, Nodes());

        // A restart clears the run's static state; the saved files stay.
        typeof(SaveToFile).GetField("numOfNodes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        Play.Open(2, Play.Dir);
        Play.Add(0, -100, 0, "Node(Clone)");
        Play.Do("key R");
        // The reopened scene's new node was never saved, so the reload replaces it with the two
        // saved nodes.
        Assert.Equal(new[] { (0f, 200f), (100f, 100f) }, Nodes());
    }
}
