/*
 * Drags the parent object inside the toolbar's editable zone. Start sizes and places the gizmo
 * using the parent's recorded initial scale. HandleButton0 moves the active tool by the pointer's
 * movement since the press, clamped so the parent's collider bounds stay inside the zone.
 */
using UnityEngine;

public class ConstrainedDragGizmo : IGizmo
{
    InitToolbar initToolbar;

    private Vector3 originalScale;

    private Vector3 initialPosition = Vector3.zero;
    private Vector3 initialOffset = Vector3.zero;

    void Awake()
    {
        OnButton0Clicked += HandleButton0;
        initToolbar = (InitToolbar) InitToolbar.FindObjectOfType(typeof (InitToolbar));
    }

    void Start()
    {
        GameObject parent = transform.parent.gameObject;
        GizmoHelper gizmoHelper = parent.GetComponent<GizmoHelper>();
        originalScale = gizmoHelper.initialScale;

        float gizmoXScale = 1f;
        float gizmoYScale = 1f;

        // Stretching the shorter axis by the aspect ratio cancels the parent's scale. A parent of
        // (4, 2) gives a local scale of (1.5, 3) with the default multiplier, which becomes a 6 by
        // 6 square in world space. Layer 21 uses a multiplier of 10 instead.
        if (originalScale.x >= originalScale.y)
        {
            gizmoYScale = originalScale.x/originalScale.y;
        }
        else
        {
            gizmoXScale = originalScale.y/originalScale.x;
        }

        float multiplier = 1.5f;

        if (parent.layer == 21)
        {
            multiplier = 10f;
        }

        transform.localScale = new Vector3(gizmoXScale*multiplier, gizmoYScale*multiplier, 1f);
        transform.position = new Vector3(transform.position.x, transform.position.y, -originalScale.z*0.5f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void HandleButton0(MouseClickEvent mce)
    {
        Vector3 drag = Vector3.zero;
        Vector3 mouseCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
        {
            initialPosition = mce.ActiveTool.transform.position;
            initialOffset = initialPosition - mouseCoord;
        }
        else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
        {
            drag = mouseCoord - initialPosition + initialOffset;
        }
        else
        {
            return;
        }

        if (initToolbar == null)
        {
            initToolbar = (InitToolbar) InitToolbar.FindObjectOfType(typeof (InitToolbar));
        }

        Rect editZone = initToolbar.getEditableZone();
        Vector3 newPosition = initialPosition + drag;

        bool withinBounds = true;

        Bounds bounds = transform.parent.collider.bounds;
        Vector3 extents = bounds.extents;
        // Bounds extents are half-sizes, so the centre is clamped extents.x inside each edge: with
        // xMax 10 and extents.x 2, an x of 9 becomes 8. If the object is wider than the zone, the
        // minimum check runs last and wins.
        if (newPosition.x + extents.x > editZone.xMax)
        {
            newPosition.x = editZone.xMax - extents.x;
        }
        if (newPosition.x - extents.x < editZone.xMin)
        {
            newPosition.x = editZone.xMin + extents.x;
        }
        if (newPosition.y + extents.y > editZone.yMax)
        {
            newPosition.y = editZone.yMax - extents.y;
        }
        if (newPosition.y - extents.y < editZone.yMin)
        {
            newPosition.y = editZone.yMin + extents.y;
        }

        // z is kept at the tool's current depth, so dragging never moves it in or out.
        newPosition.z = mce.ActiveTool.transform.position.z;

        if (mce.ActiveTool != null && withinBounds)
        {
            mce.ActiveTool.transform.position = newPosition;
        }
    }
}
