using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreeManager : MonoBehaviour
{
    public static TreeManager singelton;
    public List<treeData> trees = new List<treeData>();

    public GameObject treeItem;

   
    /// <summary>
    /// One list item per file in the save folder. Each index follows the directory listing order,
    /// and getSaveNameAtIndex reads that listing again for each item.
    /// </summary>
    void Start()
    {
        int numOfSaves = SaveSystem.getNumOfSaves();
        for (var i = 0; i < numOfSaves; i++)
        {
            addTreeItem(i);
        }
    }



    public void addTreeItem(int index)
    {
        GameObject newItem = Instantiate(treeItem, transform);
        newItem.GetComponentInChildren<treeOnClick>().treeNumber = index;

        treeData data = newItem.GetComponentInChildren<treeData>();
        data.index = index;
        data.name = SaveSystem.getSaveNameAtIndex(index);
        newItem.GetComponentInChildren<Text>().text = data.name;

        trees.Add(data);
    }
}
