/*
 * Owns the node tree under rootNode. It creates child nodes from TaskPrefab under the parent UI
 * object, joins each to its parent with a line, and removes subtrees. The S key saves the tree
 * under fileName and the R key loads it.
 */
using UnityEngine;

public class TaskNodeManager : MonoBehaviour
{

    public string fileName;

    public TaskNode rootNode;



    public GameObject TaskPrefab;

    [Header("Other Managers")]
    public LineManager lineManager;


    [Header("UI Feild")]
    public GameObject parent;

    private void Start()
    {
        // This must run before any save or load, so that SaveToFile has its base path and this
        // manager.
        SaveToFile.init(this);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            SaveToFile.saveTree(rootNode, fileName);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            SaveToFile.loadTree(fileName);
        }


    }



    /// <summary>
    /// The new node spawns at its parent's position, already dragging, and is linked to it by a
    /// line.
    /// </summary>
    public TaskNode addTaskNode(TaskNode parentNode)
    {
        Vector3 pos = parentNode.transform.position;

        GameObject newTaskObject = Instantiate(TaskPrefab, pos, Quaternion.identity, parent.transform);

        TaskNode newTaskNode = newTaskObject.GetComponent<TaskNode>();
        newTaskNode.init(this, parentNode);


        parentNode.children.Add(newTaskNode);

        // The line is stored on the child, so removing the child destroys the line as well.
        newTaskNode.line = lineManager.addLine(newTaskNode.gameObject, parentNode.gameObject).gameObject;

        return newTaskNode;
    }

    public void removeTask(TaskNode node)
    {
        node.removeTask();
    }
}
