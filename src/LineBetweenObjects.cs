/*
 * Stretches this UI Image into a bar between two RectTransforms. Each frame, while both ends exist
 * and are active, it recomputes the bar's position, length and angle.
 */
using UnityEngine;
using UnityEngine.UI;
public class LineBetweenObjects : MonoBehaviour
{
    public GameObject line;
    RectTransform object1, object2;
    Image image;
    RectTransform rectTransform;
    void Start()
    {
        image = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
    }
    public void SetObjects(GameObject one, GameObject two)
    {
        object1 = one.GetComponent<RectTransform>();
        object2 = two.GetComponent<RectTransform>();
        // Ordering the ends left to right keeps diff.x from going negative, so the arctangent
        // below gives the bar's angle directly.
        if (object1.localPosition.x > object2.localPosition.x)
        {
            RectTransform temp = object1;
            object1 = object2;
            object2 = temp;
        }
    }
    void Update()
    {
        if (object1 != null && object2 != null && object1.gameObject.activeSelf && object2.gameObject.activeSelf)
        {
            // Joining an object to itself makes no line, so this line object is removed.
            if(object1 == object2)
            {
                Destroy(gameObject);
            }
            // The bar is centred on the midpoint and its width is set to the distance between the
            // ends, so with a centred pivot it reaches both objects.
            rectTransform.position = (object1.position + object2.position) / 2f;
            Vector3 diff = object2.position - object1.position;
            rectTransform.sizeDelta = new Vector2(diff.magnitude, 5);
            // Atan of the slope gives an angle between -90 and 90 degrees, which covers every
            // direction of a symmetric bar. For example, diff (10, 10) gives Atan(1) = π/4, which
            // is 45 degrees.
            rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, 180 * Mathf.Atan(diff.y / diff.x) / Mathf.PI));
        }
    }
}
