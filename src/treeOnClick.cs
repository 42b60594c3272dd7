/*
 * Opens a saved tree: on click it stores the tree number and its parent treeData's name in
 * PlayerPrefs, where TreeController reads them, then loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class treeOnClick : MonoBehaviour {
    public int treeNumber;
    public bool newTree;
    Button button;

    // Start is called before the first frame update
    void Start() {
        button = GetComponent<Button>();
        // Buttons marked newTree get no listener here.
        if (!newTree) {
            button.onClick.AddListener(() => openTree());
        }
    }

    private void openTree() {
        PlayerPrefs.SetInt("Tree Number", treeNumber);
        PlayerPrefs.SetString("Tree Name", GetComponentInParent<treeData>().name);
        openScene();
    }

    private void openScene() {
        SceneManager.LoadScene(1);
    }
}
