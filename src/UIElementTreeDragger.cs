/*
 * Tracks pointer presses on a Task. A press calls SetParentInChildren with the Task's transform, a
 * release calls RemoveParentInChildren, and each frame moving mirrors the dragging flag. Unlike
 * UIElementDragger, it moves nothing itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIElementTreeDragger : EventTrigger
{
    public Task t;
    bool dragging = false;
    public bool moving = false;
    void Start()
    {
        t = gameObject.GetComponentInParent<Task>();
    }

    // Update is called once per frame
    public void Update()
    {
        if (dragging)
        {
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
        t.SetParentInChildren(t.transform);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        dragging = false;
        t.RemoveParentInChildren();
    }
    public bool getDragging()
    {
        return dragging;
    }
}
