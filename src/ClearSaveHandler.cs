using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Wires its Button to onClick, which currently performs no action.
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
    }
}
