using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On click, asks the shared TreeController to save.
/// </summary>
[RequireComponent(typeof(Button))]
public class SaveHandler : MonoBehaviour
{
    Button button;
    public int folderNum;
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(onClick);
    }

    private void onClick()
    {
        TreeController.getInstance().save();
    }
}
