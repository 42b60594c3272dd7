using UnityEngine;
/// <summary>
/// Pans the orthographic main camera by dragging and zooms by scroll wheel or pinch. Both pause
/// while any UIElementDragger is moving.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public float zoomSpeed = 10;
    public float zoomCreep = 10f;
    public float minZoom = 1f;
    public float maxZoom = 2000f;
    public float panSpeed = 10f;

    float prevLength;

    public bool pcInput;

    private Vector3 t1StartPos;
    private float t2StartPos;

    UIElementDragger[] dragables;
    UIElementTreeDragger[] treeDragables;
    bool movable = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    

    // Update is called once per frame
    void Update()
    {
        // Searched every frame so draggers created or destroyed at runtime are included.
        dragables = FindObjectsOfType<UIElementDragger>();

        // Checked before moving, so a dragger that moved last frame stops the pan in this one. The
        // first moving dragger ends the loop with movable false.
        foreach (UIElementDragger dragable in dragables)
        {
            if (dragable.moving)
            {
                movable = false;
                return;
            }
            else
            {
                movable = true;
            }
        }
        if (movable)
        {
            if (pcInput)
            {
                mouseInput();
            }
            TouchInput();
        }
    }

    private void TouchInput()
    {
        // If there is one touch on the device...
        if (Input.touchCount == 1)
        {
            // A single touch is read through the simulated mouse button 0 rather than the touch
            // itself.
            if (Input.GetMouseButtonDown(0))
            {
                // The grab point is kept in world space. Subtracting the current world point each
                // frame moves the camera so that point stays under the pointer.
                t1StartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            if (Input.GetMouseButton(0))
            {

                Vector3 post1move = t1StartPos - Camera.main.ScreenToWorldPoint(Input.mousePosition);

                Camera.main.transform.position += post1move;
            }
        }

        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos -
                                        touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position -
                                    touchOne.position).magnitude;

            // Find the difference in the distances between each frame.

            float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;


            Zoom(deltaMagnitudeDiff * zoomSpeed);
        }
    }

    private void mouseInput()
    {
        Zoom(Input.GetAxis("Mouse ScrollWheel") * zoomSpeed);
        if (Input.GetMouseButtonDown(0))
        {
            t1StartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0))
        {

            Vector3 post1move = t1StartPos - Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Camera.main.transform.position += post1move;
        }
    }

    private void Zoom(float increment)
    {
        // A larger orthographicSize shows more, so subtracting zooms in. The result is clamped to
        // minZoom..maxZoom.
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - increment, minZoom, maxZoom);
    }

}
