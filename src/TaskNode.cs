/*
 * A node in the task tree UI. It keeps its manager, its child nodes, the line to its parent, and a
 * text value and screen position that SaveToFile stores. Adding goes through the manager, and
 * removeTask destroys the whole subtree together with its lines.
 */
using System.Collections.Generic;
using UnityEngine;
public class TaskNode : MonoBehaviour
{
    public TaskNodeManager manager;
    public List<TaskNode> children = new List<TaskNode>();
    // The line to the parent node, which goes with this node.
    public GameObject line;
   
    string mData;
    int totalIndex;
    void Awake()
    {
        
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void init(TaskNodeManager tnm, TaskNode parent)
    {
        manager = tnm;
        // A new node starts in the dragging state, so it follows the pointer until the next
        // release.
        GetComponent<UIElementDragger>().ToggleDragOn();
    }
    public void addNewTask()
    {
        manager.addTaskNode(this);
    }
    public void removeTask()
    {
        // Children are removed depth-first before this node.
        for (int i = 0; i < children.Count; i++)
        {
            children[i].removeTask();

        }
        Destroy(line);
        Destroy(gameObject);
    }
    public string getData() 
    {
        return mData;

    }

    public void setData(string data)
    {
        this.mData = data;
    }

    public Vector2 getPosition()
    {
        return GetComponent<RectTransform>().position;
    }
}
