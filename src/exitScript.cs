/*
 * Quits the player when Exit is called; the editor ignores Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class exitScript : MonoBehaviour
{
    public void Exit() {
        Application.Quit();
    }
    
}
