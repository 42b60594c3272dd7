/*
 * Represents one node of an on-screen task tree: a Task holds its description field, completion
 * toggle, links to its parent and children, and the connector line to its parent. New children are
 * spawned from the Task prefab at this node's position plus a running offset. That offset grows by
 * offsetIncrease for each child added and steps back when children are deleted. The loaders
 * rebuild a node from a saved TaskData record and a list of already-built tasks, indexed the way
 * TreeController keeps them. Deletion walks the subtree depth-first, taking each descendant out of
 * the controller's list before destroying its object and line.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine.UI;
using UnityEngine;


public class Task : MonoBehaviour {

    private GameObject taskPrefab;
    private GameObject parentTransform;
    private GameObject linesTransform;
    /// <summary>
    /// Direct children only; deeper descendants are reached by recursing through each child's own
    /// list.
    /// </summary>
    public List<Task> children = new List<Task>();
    /// <summary>
    /// Connector to this task's parent, made by the parent's setLineChild or by setLineParent, and
    /// destroyed together with the task.
    /// </summary>
    private GameObject line;
    /// <summary>
    /// Null on the root; RemoveParentInChildren and the offset bookkeeping in deleteTask rely on
    /// that.
    /// </summary>
    public Task parentTask;
    private string description;
    private RectTransform rtm = new RectTransform();
    private TreeController tc;
    [Header("TASK DATA")]
    public Vector3 positionOffset;
    public Vector3 offsetIncrease;
    public InputField data;
    public Toggle toggle;
    public bool taskComplete;
    /// <summary>
    /// Index of the parent in that same list.
    /// </summary>
    public int parentIndex;
    /// <summary>
    /// Index of this task in TreeController.tasks, where 0 is the root; TreeController.removeTask
    /// renumbers it after any removal.
    /// </summary>
    public int i;


    // Start is called before the first frame update
    void Start() {
        // Found by tag, so the scene must hold an object tagged TreeController carrying that
        // component; the lookups below depend on tags in the same way.
        tc = GameObject.FindGameObjectWithTag("TreeController").GetComponent<TreeController>();
        taskPrefab = Resources.Load<GameObject>("Prefabs/Task");
        parentTransform = GameObject.FindGameObjectWithTag("ChildrenTasks");
        linesTransform = GameObject.FindGameObjectWithTag("Lines");
        rtm = GetComponent<RectTransform>();
    }

    //Data Loaders
    public void setComplete(bool complete) {
        toggle.isOn = complete;
    }

    public RectTransform getRTM() {
        return rtm;
    }

    public void setRTM(Vector3 pos) {
        Debug.Log(rtm.position + "->" + pos);
        rtm.position = pos;
    }

    #region Loaders
    /// <summary>
    /// Rebuilds a non-root task from its saved record; tasks must already hold every index the
    /// record names, its children and its parent, or the indexing throws.
    /// </summary>
    public Task loadTask(TaskData data, List<Task> tasks) {
        Vector3 pos = new Vector3();
            pos.x = data.position[0];
            pos.y = data.position[1];
            pos.z = data.position[2];
        // Vector3 is a value type, so each assignment copies pos, and reusing it for the offsets
        // leaves this position unchanged.
        transform.position = pos;
            pos.x = data.offset[0];
            pos.y = data.offset[1];
            pos.z = data.offset[2];
        positionOffset = pos;
            pos.x = data.offsetIncrease[0];
            pos.y = data.offsetIncrease[1];
            pos.z = data.offsetIncrease[2];
        offsetIncrease = pos;
        setDescription(new string(data.desc));
        setComplete(data.completed);
        setChildren(tasks, data);
        i = data.i;
        parentIndex = data.parentIndex;
        parentTask = tasks[parentIndex];
        setLineParent(tasks[parentIndex]);

        return this;
    }
   
    /// <summary>
    /// Restores only position, description and completion; offsets and children stay as they are,
    /// unlike the two-argument overload.
    /// </summary>
    public Task loadRootTask(TaskData data) {
        Vector3 pos = new Vector3();
            pos.x = data.position[0];
            pos.y = data.position[1];
            pos.z = data.position[2];
        setRTM(pos);
        setDescription(new string(data.desc));
        setComplete(data.completed);
        return this;
    }

    /// <summary>
    /// Offsets are restored before position, so the next child added to the root carries on from
    /// the saved spacing. Like loadTask, its children must already be in tasks.
    /// </summary>
    public Task loadRootTask(TaskData data,List<Task> tasks) {
        Vector3 pos = new Vector3();
            pos.x = data.offset[0];
            pos.y = data.offset[1];
            pos.z = data.offset[2];
        positionOffset = pos;
            pos.x = data.offsetIncrease[0];
            pos.y = data.offsetIncrease[1];
            pos.z = data.offsetIncrease[2];
        offsetIncrease = pos;
            pos.x = data.position[0];
            pos.y = data.position[1];
            pos.z = data.position[2];
        setRTM(pos);
        setDescription(new string(data.desc));
        setComplete(data.completed);
        setChildren(tasks, data);
        return this;
    }
    #endregion
    //Creater/Deletors
    #region Creators/Destructors
    public void SetParentInChildren(Transform p) {
        transform.SetParent(p);
        for (int i = 0; i < children.Count; i++) {
            children[i].SetParentInChildren(p);
        }

    }
    /// <summary>
    /// Gives each task back its own parent as transform parent; the root, with no parentTask, keeps
    /// its place.
    /// </summary>
    public void RemoveParentInChildren() {
        if (parentTask != null) transform.SetParent(parentTask.transform);
        for (int i = 0; i < children.Count; i++) {
            children[i].RemoveParentInChildren();
        }

    }
    public Task addTask() {
        // The child goes under the shared ChildrenTasks container rather than under this object;
        // parentTask and children carry the tree itself.
        GameObject temp = Instantiate(taskPrefab, parentTransform.transform);
        RectTransform t_rtm = temp.GetComponent<RectTransform>();
        Task t_task = temp.GetComponent<Task>();
        
            t_rtm.position = rtm.position + positionOffset;
            // The child's own Start also loads the prefab, but it has not run yet at this point.
            t_task.taskPrefab = taskPrefab;

            t_task.parentTask = this;
        
        children.Add(t_task);
        setLineChild(t_task);

        // Advanced only after placing the child, so this child used the old offset and the next
        // child gets the new one.
        positionOffset += offsetIncrease;
        return t_task;
    }

    public void setLineChild(Task child) {
        child.line = linesTransform.GetComponent<LineManager>().addLine(gameObject, child.gameObject).gameObject;
    }

    public void setLineParent(Task parent) {
        // Looked up again because loaders call this on a freshly instantiated task whose Start has
        // not yet filled linesTransform.
        linesTransform = GameObject.FindGameObjectWithTag("Lines");
        line = linesTransform.GetComponent<LineManager>().addLine(parent.gameObject, gameObject).gameObject;
    }
    /// <summary>
    /// Only the first numOfChildren entries of childrenIndecies are read, and each must be a valid
    /// index into tasks.
    /// </summary>
    public void setChildren(List<Task> tasks, TaskData data) {
        children.Clear();
        for (int i = 0; i < data.numOfChildren; i++) {
            Debug.Log("index" + data.childrenIndecies[i]);
            children.Add(tasks[data.childrenIndecies[i]]);
        }
    }
    /**
     * Called when Deleting a non-root task
     */
    public void deleteTask() {
        // Each child's deleteChildTask also removes that child from the controller list and steps
        // this task's positionOffset back by one increase.
        for (int i = 0; i < children.Count; i++) {
            if (children[i] != null) {
                children[i].deleteChildTask();
            }
        }
        children.Clear();
        // Only the last child's slot can be handed back to the parent's next child.
        bool last = parentTask != null && parentTask.children.IndexOf(this) == parentTask.children.Count - 1;
        // last is worked out before this removal, because IndexOf would return -1 afterwards.
        // Index 0 is the root, which is never taken out of a parent list.
        if (i != 0) {
            parentTask.children.Remove(this);
        }
        // Destroy takes effect only at the end of the frame, so parentTask can still be used
        // below.
        Destroy(line);
        Destroy(gameObject);
        if (last) {
            parentTask.positionOffset -= parentTask.offsetIncrease;
        }
    }

    /**
     * Called whenever a child is deleted
     */
    public void deleteChildTask() {
        // Unlike deleteTask, this does not take the task out of its parent's children; the caller
        // clears that list after its loop.
        tc.removeTask(this);
        for (int i = 0; i < children.Count; i++) {
            if (children[i] != null) {
                children[i].deleteChildTask();
            }
        }
        children.Clear();
        Destroy(line);
        Destroy(gameObject);
        // Runs once for each task deleted this way, so a parent that loses three children steps
        // back three increases.
        if (parentTask != null) {
            parentTask.positionOffset -= parentTask.offsetIncrease;
        }
    }
    #endregion
    //Getters/Setters
    #region Set/Getters
    public void toggleComplete(Toggle t) {
        // Reads whether the toggle is checked.
        taskComplete = t.isOn;
    }   

    /// <summary>
    /// Returns the flag last written by toggleComplete; setComplete moves the toggle but does not
    /// write this field itself.
    /// </summary>
    public bool getTaskStatus() {
        return taskComplete;
    }

    public void setDescription(string t) {
        // A null keeps the current text; an empty string clears it.
        if(t != null) { 
        data.text = t;
        }
    }

    public string getDescription() {
        return data.text;
    }


    #endregion
}
