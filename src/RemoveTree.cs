/*
 * Deletes the save file named by the parent treeData, then destroys that treeData's object.
 */
using UnityEngine;

public class RemoveTree : MonoBehaviour
{
    public void removeTree()
    {
        SaveSystem.deleteSave(GetComponentInParent<treeData>().name);
        Destroy(GetComponentInParent<treeData>().gameObject);
    }
}
