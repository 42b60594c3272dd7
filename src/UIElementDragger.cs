/*
 * Makes a UI element follow the pointer. A press starts dragging and a release stops it. Each
 * frame while dragging, the element moves to the pointer's world position and moving is set, which
 * CameraMovement reads to hold the camera still.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UIElementDragger : EventTrigger
{
    UIElementTreeDragger[] treeDrag;
    private bool dragging = false;
    public bool moving = false;
    RectTransform rt;
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    public void Update()
    {
        if (dragging)
        {
            // 10 is the distance from the camera passed to ScreenToWorldPoint.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,10));
            moving = true;
        }
        else
        {
            moving = false;
        }

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        dragging = true;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        dragging = false;
    }
    public void ToggleDrag()
    {
        dragging = !dragging;
    }
    public void ToggleDragOn()
    {
        // TaskNode.init uses this so a new node drags without a pointer press.
        dragging = true;
    }
}
