/*
 * Wires a Button to remove its enclosing Task. Start finds the TreeController-tagged object, the
 * Button and the nearest parent Task, and each click calls that Task's deleteTask and then the
 * controller's removeTask with it.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Button))]

public class RemoveTaskHandler : MonoBehaviour
{
    public Task task;

    TreeController tc;
    Button button;

    // Start is called before the first frame update
    void Start()
    {
        if (!GameObject.FindGameObjectWithTag("TreeController").TryGetComponent<TreeController>(out tc)) Debug.LogError("Tree Controller Not Found");
        if (!TryGetComponent<Button>(out button)) Debug.LogError("Button Component Not Found");
        task = GetComponentInParent<Task>();
        if (task == null) Debug.LogError("Parent Task Not Found");

        button.onClick.AddListener(onClick);
    }

    private void onClick()
    {
        task.deleteTask();
        tc.removeTask(task);
    }
}
