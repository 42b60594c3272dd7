/*
 * Saves and restores a TaskNode tree as one binary .pog file per node under
 * persistentDataPath/data/<tree name>/, with files numbered 0, 1, 2 and so on in pre-order. init
 * must run first to set the base path and the manager whose rootNode loadTree walks. Saving and
 * loading share static counters: numOfNodes bounds the load, and loadIndex is the next file to
 * read. TaskNodeData holds one node's text and 2D position in a length-prefixed binary layout.
 * TaskData is a fuller per-Task record that uses the same null-marked float arrays.
 */
using System.IO;
using UnityEngine;


public static class SaveToFile 
{
    /// <summary>
    /// Base folder ending in '/', set by init.
    /// </summary>
    static string smPath;
    static string mFile;         // File containing tasks...

    /// <summary>
    /// Counts the files written by the latest saveTree in this run. loadTree uses it as its upper
    /// bound and refills it from the folder only when it is zero.
    /// </summary>
    static int numOfNodes;
    static int loadIndex;

    static TaskNodeManager mtnm;

    public static void init(TaskNodeManager tnm)
    {
        smPath = Application.persistentDataPath + "/data/";
        mtnm = tnm;
    }
    static void cleanup()
    {
    }

    // *** BEGIN SERIALIZATION ***

    // Saving anything to file

    public static void saveTree(TaskNode rootNode, string file)
    {
        mFile = file;
        // Every save numbers its files from 0.
        numOfNodes = 0;

        saveNodes(rootNode);

    }

    /// <summary>
    /// Writes the node first and then recurses into each child in list order, giving pre-order
    /// numbers. A root with children A (which has child A1) and B gives root 0, A 1, A1 2 and B 3.
    /// </summary>
    static void saveNodes(TaskNode node)
    {
        if (!checkTaskData(node))
        {
            return;
        }

        // save node to file
        saveNodeToFile(getData(node));

        if (node.children.Count <= 0) return;
        for (int i = 0; i < node.children.Count; i++)
        {
            saveNodes(node.children[i]);
        }

    }

    static TaskNodeData getData(TaskNode node)
    {
       

        // Only the text and the x, y position are copied. Children gets one slot per child, but
        // the slots stay null and numChildren stays 0, so each child's data lives only in its own
        // file.
        TaskNodeData data = new TaskNodeData { mData = node.getData(), mPosition = new[] { node.getPosition().x, node.getPosition().y }, Children =new TaskNodeData[node.children.Count] };

        return data;
    }

    static void saveNodeToFile(TaskNodeData data)
    {
        // e.g. tree "A" with numOfNodes 2 gives persistentDataPath/data/A/2.pog.
        string fullFilePath = smPath + mFile +"/"  + numOfNodes +".pog";

        // fileIndex matches the number in the file name, and the counter moves on before the next
        // node is written.
        data.fileIndex = numOfNodes;
        numOfNodes += 1;
        string folderPath = Path.GetDirectoryName(fullFilePath);
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        // FileMode.Create overwrites a file of the same number, but higher-numbered files from a
        // larger earlier save stay in the folder.
        FileStream fout = new FileStream(fullFilePath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fout);

        data.write(writer);
        writer.Flush();
        fout.Close();
    }
    /// <summary>
    /// Loading creates no nodes. It walks the nodes already under the manager's rootNode in the
    /// same pre-order and moves each one to its saved position, so the live tree must have the
    /// shape it had when saved.
    /// </summary>
    public static void loadTree(string folder)
    {
        loadIndex = 0;
        // With no save yet in this run, as after a restart, the saved files are counted.
        if (numOfNodes == 0 && Directory.Exists(smPath + folder)) numOfNodes = Directory.GetFiles(smPath + folder).Length;
        // load root node;
        loadNodes(mtnm.rootNode, smPath + folder);
    }

    static void loadNodes(TaskNode root, string path)
    {
        // When the live tree has more nodes than there are files, the index equal to numOfNodes is
        // still tried. That file is missing after a full save, so loadNodeFromFile returns null.
        if (loadIndex > numOfNodes) return;
        // Nodes that saveNodes skips are skipped here too, so each node reads its own file.
        if (!checkTaskData(root)) return;

        TaskNodeData data = loadNodeFromFile(path + "/" + loadIndex + ".pog");
        // Pre-order, as saveNodes numbers them: this node's file, then each child's branch.
        loadIndex += 1;
        // A missing file leaves this node and its whole subtree where they are.
        if (data == null) return;

        // Only x and y come from the file; z and the node's text keep their current values.
        root.transform.position = new Vector3(data.mPosition[0], data.mPosition[1], root.transform.position.z);

        if (root.children.Count <= 0) return;
        for (int i = 0; i < root.children.Count; i++)
        {
            loadNodes(root.children[i], path);
        }

    }

    static TaskNodeData loadNodeFromFile(string fullFilePath)
    {
        Debug.Log(fullFilePath);

        if (File.Exists(fullFilePath))
        { 
            FileStream fin = new FileStream(fullFilePath, FileMode.Open);

            TaskNodeData loadData = TaskNodeData.read(new BinaryReader(fin));
            fin.Close();
            return loadData;
        }
        else
        {
            Debug.Log("Save file not found: " + fullFilePath);
        }

        return null;
    }

    static void deleteSave()
    {

    }

    /// <summary>
    /// Only null is rejected. Save and load both skip a null node and its subtree in the same way,
    /// which keeps their numbering in step.
    /// </summary>
    static bool checkTaskData(TaskNode node)
    {
        if (node == null)
        {
            Debug.LogWarning("Node: " + node + " is null");
            return false;
        }
        

        return true;
    }
}

/// <summary>
/// One node's saved record. The binary form is a presence flag with a length-prefixed string for
/// mData, then the position as a count followed by floats, then numChildren and fileIndex. Last
/// comes the Children count (or -1), with a presence flag before each nested child record.
/// </summary>
[System.Serializable]
public class TaskNodeData
{
    public string mData;
    public float[] mPosition = new float[2];

    public int numChildren;

    public int fileIndex;
    public TaskNodeData[] Children;

    public void write(BinaryWriter fout)
    {
        fout.Write(mData != null);
        if (mData != null) fout.Write(mData);
        TaskData.writeFloats(fout, mPosition);
        fout.Write(numChildren);
        fout.Write(fileIndex);
        // -1 marks a null array, so read can tell it apart from an empty one.
        fout.Write(Children == null ? -1 : Children.Length);
        if (Children == null) return;
        foreach (TaskNodeData child in Children)
        {
            fout.Write(child != null);
            if (child != null) child.write(fout);
        }
    }

    /// <summary>
    /// Fields must be consumed in exactly the order write produced them, and a false flag restores
    /// null for mData or a child.
    /// </summary>
    public static TaskNodeData read(BinaryReader fin)
    {
        TaskNodeData data = new TaskNodeData();
        data.mData = fin.ReadBoolean() ? fin.ReadString() : null;
        data.mPosition = TaskData.readFloats(fin);
        data.numChildren = fin.ReadInt32();
        data.fileIndex = fin.ReadInt32();
        int count = fin.ReadInt32();
        if (count < 0)
        {
            data.Children = null;
            return data;
        }
        data.Children = new TaskNodeData[count];
        for (int i = 0; i < count; i++)
        {
            data.Children[i] = fin.ReadBoolean() ? read(fin) : null;
        }
        return data;
    }
}


/// <summary>
/// Snapshot of a Task: its world position, both offset vectors, description and completed state,
/// with its parent and children referred to by their i values.
/// </summary>
[System.Serializable]
public class TaskData
{
    public float[] position;    // pos3array[3]
    public float[] offset;     // offset3array[3]
    public float[] offsetIncrease;  // offsetInc3array[3]
    public char[] desc;

    public bool completed;
    public int numOfChildren;
    public int[] childrenIndecies;
    public int parentIndex;

    public int i;

    public TaskData(Task task)
    {

        //Get rectTransform
        RectTransform rect = task.getRTM();
        //Vector3 array
        position = new float[3];
        position[0] = rect.position.x;
        position[1] = rect.position.y;
        position[2] = rect.position.z;
        //Offset array
        offset = new float[3];
        offset[0] = task.positionOffset.x;
        offset[1] = task.positionOffset.y;
        offset[2] = task.positionOffset.z;
        //Offset increase array
        offsetIncrease = new float[3];
        offsetIncrease[0] = task.offsetIncrease.x;
        offsetIncrease[1] = task.offsetIncrease.y;
        offsetIncrease[2] = task.offsetIncrease.z;

        desc = task.getDescription().ToCharArray();
        completed = task.toggle.isOn;

        numOfChildren = task.children.Count;
        parentIndex = task.parentIndex;

        // With no children, childrenIndecies stays null, which write records as a count of -1 and
        // read restores as null.
        if (task.children.Count > 0)
        {
            childrenIndecies = new int[numOfChildren];
            // Add in a reference to all children indecies

            for (int i = 0; i < numOfChildren; i++)
            {
                childrenIndecies[i] = task.children[i].i;
            }
        }
        this.i = task.i;
    }

    /// <summary>
    /// readFloats replaces these arrays with new ones, or with null.
    /// </summary>
    public TaskData(ref BinaryReader fin)
    {
        position = new float[3];
        offset = new float[3];
        offsetIncrease = new float[3];

        read(ref fin);
    }

    /// <summary>
    /// The order must match read exactly: three float arrays, the description flag and string,
    /// completed, numOfChildren, the index count (or -1) followed by the indices, parentIndex, then
    /// i.
    /// </summary>
    public void write(ref BinaryWriter fout)
    {
        writeFloats(fout, position);
        writeFloats(fout, offset);
        writeFloats(fout, offsetIncrease);
        fout.Write(desc != null);
        if (desc != null) fout.Write(new string(desc));
        fout.Write(completed);
        fout.Write(numOfChildren);
        fout.Write(childrenIndecies == null ? -1 : childrenIndecies.Length);
        if (childrenIndecies != null)
        {
            foreach (int index in childrenIndecies) fout.Write(index);
        }
        fout.Write(parentIndex);
        fout.Write(i);
        fout.Flush();
    }

    public void read(ref BinaryReader fin)
    {
        position = readFloats(fin);
        offset = readFloats(fin);
        offsetIncrease = readFloats(fin);
        desc = fin.ReadBoolean() ? fin.ReadString().ToCharArray() : null;
        completed = fin.ReadBoolean();
        numOfChildren = fin.ReadInt32();
        int count = fin.ReadInt32();
        if (count < 0)
        {
            childrenIndecies = null;
        }
        else
        {
            childrenIndecies = new int[count];
            for (int j = 0; j < count; j++) childrenIndecies[j] = fin.ReadInt32();
        }
        parentIndex = fin.ReadInt32();
        i = fin.ReadInt32();
    }

    /// <summary>
    /// Writes the length (or -1 for null) and then each float. For example, {1.5, 2} takes 4 bytes
    /// for the count plus 8 bytes of values.
    /// </summary>
    public static void writeFloats(BinaryWriter fout, float[] values)
    {
        fout.Write(values == null ? -1 : values.Length);
        if (values == null) return;
        foreach (float value in values) fout.Write(value);
    }

    /// <summary>
    /// A negative count gives null, mirroring the -1 that writeFloats writes for a null array.
    /// </summary>
    public static float[] readFloats(BinaryReader fin)
    {
        int count = fin.ReadInt32();
        if (count < 0) return null;
        float[] values = new float[count];
        for (int j = 0; j < count; j++) values[j] = fin.ReadSingle();
        return values;
    }
}
