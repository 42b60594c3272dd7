/*
 * Loads a scene by build index, for use from UI events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TreeSwitcher : MonoBehaviour
{

    public void sceneSwitcher(int scene) {
        SceneManager.LoadScene(scene);
    }
}
