using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On click, asks the shared TreeController to load the save.
/// </summary>
[RequireComponent(typeof(Button))]
public class LoadHandler : MonoBehaviour
{
    Button button;
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(onClick);
        
    }

    private void onClick()
    {
        TreeController.getInstance().loadSave();
    }
}
