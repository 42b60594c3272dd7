using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Wires its Button to onClick, which empties the open tree's save file.
/// </summary>
public class ClearSaveHandler : MonoBehaviour
{
    Button button;
    TreeController tc;
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(onClick);
    }

    private void onClick()
    {
        SaveSystem.clearSave(PlayerPrefs.GetString("Tree Name"));
    }
}
