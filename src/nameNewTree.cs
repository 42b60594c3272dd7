using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class nameNewTree : MonoBehaviour
{
    public InputField input;
    public Button continueButton;
    [SerializeField]
    int treeNumber;
    // Start is called before the first frame update
    void Start()
    {
        treeNumber = SaveSystem.getNumOfSaves();
        input.onEndEdit.AddListener(openNewTree);
    }

    /// <summary>
    /// The name is stored under "Tree Name" before scene 1 loads. Any save file of that name is
    /// replaced by an empty one. An empty field names no tree and opens nothing.
    /// </summary>
    public void openNewTree(string str)
    {
        if (str == "") return;
        Debug.Log(treeNumber);
        PlayerPrefs.SetString("Tree Name", str);
        SaveSystem.clearSave(str);

        openScene();
    }
    
    /// <summary>
    /// Ignores the given text and only opens the scene.
    /// </summary>
    public void openNewTree(Text strText)
    {
        openScene();
    }

    void openScene()
    {
        SceneManager.LoadScene(1);
    }
}
