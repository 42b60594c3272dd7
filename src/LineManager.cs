/*
 * Creates lines from linePrefab under this object and ties each one to two objects. Each line is
 * placed first among its siblings so the UI draws it behind them.
 */
using UnityEngine;


public class LineManager : MonoBehaviour
{
    public GameObject linePrefab;
    LineBetweenObjects newLine;
    public LineBetweenObjects addLine(GameObject ob1, GameObject ob2)
    {
        GameObject baseLineObject = Instantiate(linePrefab, transform);
        newLine = baseLineObject.GetComponent<LineBetweenObjects>();
        newLine.transform.SetAsFirstSibling();
        newLine.SetObjects(ob1, ob2);

        return newLine;
    }
}
