/*
 * Owns the task tree for the open scene as a flat list of Task nodes, with the root at index 0.
 * Each task stores its own index and its parent's index, and every removal renumbers the rest. On
 * Start the controller takes the tree name from PlayerPrefs or the inspector override, adds the
 * scene's root to the list, and replaces the scene tree with the saved one if a save exists. A
 * save is a TreeData header holding the task count plus one, followed by one TaskData record per
 * list entry in list order, so each parent's record comes before its children's.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class treeData : MonoBehaviour {
    /// <summary>
    /// Hides the inherited Object.name; treeOnClick reads this field, not the GameObject's name.
    /// </summary>
    public string name;
    public int index;
}

[System.Serializable]
public class TreeData {

    public int numOfTasks;

    public TreeData(TreeController tc) {
        // One more than the list length; loadSave reads numOfTasks - 1 records, so a list of 4
        // tasks writes 5 and reads back 4.
        numOfTasks = tc.tasks.Count + 1;
    }

    public TreeData(ref BinaryReader fin) {
        reader(ref fin);
    }

    /// <summary>
    /// Writes only the count, and reader must read the same fields in the same order.
    /// </summary>
    public void write(ref BinaryWriter fout) {
        fout.Write(numOfTasks);
        fout.Flush();
    }

    public void reader(ref BinaryReader fin) {
        numOfTasks = fin.ReadInt32();
    }
}
public class TreeController : MonoBehaviour {

    public List<Task> tasks = new List<Task>();
    public Task rootTask;
    public GameObject taskPrefab;
    public GameObject parentTransform;
    public int numOfTasks;
    private string treeName;
    public string mTreeName;
    private string treeFilePath;
    public static int treeNumber;
    public static TreeController Instance;

    public bool treeNameIspectorOverride;

    //singlton getter
    public static TreeController getInstance() {
        // Uses Unity's null check, so an instance whose object has been destroyed counts as
        // missing.
        if (Instance != null) {
            return Instance;
        }
        Debug.LogError("Instance Singlton Not Created");
        return null;
    }
    //Singlton setter
    public static void setInstance(TreeController t) {
        // A second controller is refused and logged, and the first stays registered.
        if (Instance == null) {
            Instance = t;
        }
        else {
            Debug.LogError("Instance Singlton Already created");
        }
    }
    //--------Unity Utils----------
    // Start is called before the first frame update

    void Awake() {
        setInstance(this);
    }

    void Start() {

        taskPrefab = Resources.Load<GameObject>("Prefabs/Task");
        parentTransform = GameObject.FindGameObjectWithTag("ChildrenTasks");
        // Written by treeOnClick before this scene loads.
        treeName = PlayerPrefs.GetString("Tree Name");

        if (treeNameIspectorOverride) { 
            treeName = mTreeName;
        }

        treeFilePath = SaveSystem.getSaveFilePath(treeName);
        treeNumber = PlayerPrefs.GetInt("Tree Number");
        // The scene's root takes index 0, the index that deleteTask and loadTask treat as the
        // root.
        tasks.Add(rootTask);
        if (SaveSystem.getIsSaved(treeFilePath)) {
            loadSave();
        }
        
    }

    //---------Actual Class---------
    public void addTask(Task task) {
        // Task.addTask places the child and links it to its parent; here the child gets the last
        // index in the list and its parent's index.
        Task temp = task.addTask();
        tasks.Add(temp);
        temp.i = tasks.Count - 1;
        temp.parentIndex = task.i;
        temp.GetComponent<UIElementDragger>().ToggleDrag();
    }

    public void removeTask(Task task) {
        // Example: removing index 2 from [0..4] shifts the old 3 and 4 to 2 and 3, and a task
        // whose parent was the old 3 gets parentIndex 2.
        tasks.Remove(task);
        // The list closes up, so each index is renewed; a parent stands before its children.
        for (int n = 0; n < tasks.Count; n++) {
            tasks[n].i = n;
            if (tasks[n].parentTask != null) tasks[n].parentIndex = tasks[n].parentTask.i;
        }
    }

    public void loadSave() {
        FileStream file;
        BinaryReader reader;
        TreeData data;

        // Each check before tasks.Clear returns with the current tree untouched.
        if (!File.Exists(treeFilePath)) {
            Debug.LogError("No File Found");
            return;
        }

        file = File.Open(treeFilePath, FileMode.Open);
        if (!file.CanRead) { file.Close(); return; }
        reader = new BinaryReader(file);
        if (!reader.BaseStream.CanRead) { reader.Close(); return; }
        if (!(reader.BaseStream.Length > 0)) { reader.Close(); return; }
        tasks.Clear();

        // deleteChildTask calls removeTask on the list that was just cleared, so it finds nothing
        // to remove there.
        for( int i = 0; i < rootTask.children.Count; i++) {
            if(rootTask.children[i] != null) {
                rootTask.children[i].deleteChildTask();
            }
            
        }
        rootTask.deleteTask();

        data = new TreeData(ref reader);
        // The first record is the root, so tasks[0] becomes the new root.
        for (int i = 0; i < data.numOfTasks - 1; i++) {
            TaskData td = new TaskData(ref reader);
            loadTask(td);
        }
        rootTask = tasks[0];
        // The root is a prefab copy like any other task, so the RemoveTaskHandler object under it
        // is switched off here.
        rootTask.GetComponentInChildren<RemoveTaskHandler>().gameObject.SetActive(false);
        Debug.Log("Save Loaded");
        reader.Close();
    }


    private Task loadTask(TaskData data) {
        Task temp = Instantiate(taskPrefab, parentTransform.transform).GetComponent<Task>();
        temp.transform.position = new Vector3(data.position[0], data.position[1], data.position[2]);
        temp.positionOffset = new Vector3(data.offset[0], data.offset[1], data.offset[2]);
        temp.offsetIncrease = new Vector3(data.offsetIncrease[0], data.offsetIncrease[1], data.offsetIncrease[2]);
        string description = "";
        if (data.desc.Length > 0) {
            for (int i = 0; i < data.desc.Length; i++)
                description += data.desc[i];
        }
        temp.setDescription(description);
        temp.setComplete(data.completed);
        // Links a parent only for non-root records whose parent is already in the list; in a file
        // written by save, the parent's record comes earlier.
        if (tasks.Count > 0 && data.i != 0 && data.parentIndex < tasks.Count) {
            temp.parentIndex = data.parentIndex;
            temp.parentTask = tasks[temp.parentIndex];
            temp.parentTask.children.Add(temp);
            temp.setLineParent(temp.parentTask);
        }
        // i comes from the record rather than from the list position; the two match when records
        // are read back in the order save wrote them.
        temp.i = data.i;
        tasks.Add(temp);
        return temp;
    }


    public void save() {

        if (!File.Exists(treeFilePath)) {
            File.Create(treeFilePath).Close();
        }

        var file = File.Open(treeFilePath, FileMode.Open);
        if (!file.CanWrite) { return; }

        BinaryWriter writer = new BinaryWriter(file);
        TreeData td = new TreeData(this);
        td.write(ref writer);

        // One record per list entry in index order, root first, which loadTask relies on to find
        // each parent.
        foreach (Task task in tasks) {
            TaskData tempData = new TaskData(task);
            tempData.write(ref writer);
        }
        Debug.Log("Saved");
        writer.Close();
    }
}
