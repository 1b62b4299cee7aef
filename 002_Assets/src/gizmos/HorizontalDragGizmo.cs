/*
 * Drags the active tool left and right only, clamping its centre to the x range of the toolbar's
 * editable zone. InitialDistance exposes the inherited initialDistance field.
 */
using UnityEngine;

public class HorizontalDragGizmo : IGizmo
{
    private Vector3 initialPosition = Vector3.zero;
    private Vector3 initialOffset = Vector3.zero;

    private InitToolbar initToolbar;

    void Awake()
    {
        OnButton0Clicked += HandleButton0;
        initToolbar = (InitToolbar) InitToolbar.FindObjectOfType(typeof (InitToolbar));
    }

    public void HandleButton0(MouseClickEvent mce)
    {
        Vector3 drag = Vector3.zero;
        Vector3 mouseCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Zeroing z keeps the pointer on the plane z = 0, so the recorded offset carries the
        // tool's depth and the drag's z works out to zero.
        mouseCoord.z = 0f;

        if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
        {
            initialPosition = mce.ActiveTool.transform.position;
            initialOffset = initialPosition - mouseCoord;
        }
        else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
        {
            drag = mouseCoord - initialPosition + initialOffset;
            // Vertical movement is discarded, so y stays at its value from the press.
            drag.y = 0f;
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

        if (newPosition.x > editZone.xMax)
        {
            newPosition.x = editZone.xMax;
        }

        if (newPosition.x < editZone.xMin)
        {
            newPosition.x = editZone.xMin;
        }

        mce.ActiveTool.transform.position = newPosition;
    }

    public float InitialDistance
    {
        get { return initialDistance; }
    }
}
