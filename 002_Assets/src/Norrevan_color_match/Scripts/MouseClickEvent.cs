/*
 * Holds one mouse event's button, state, tool, time and location, and keeps a 2D copy of the
 * location in step with it.
 */
using UnityEngine;

public class MouseClickEvent {

    /// <summary>
    /// Used to capture different types of events from the mouse
    /// </summary>
    public enum MouseState{
		UP,
        DOWN,
        TRIGGERED,
        RELEASED 
    };

    private Vector3 mouseLocation = Vector3.zero;
    private Vector2 mousePosition = Vector2.zero;

    public Vector3 MouseLocation {
        get {
            return mouseLocation;
        }
        set {
            mouseLocation = value;
            // Rebuilt on every set, so MousePosition always equals the x and y of MouseLocation; z
            // is dropped.
            mousePosition = new Vector2(mouseLocation.x, mouseLocation.y);
        }
    }

    public MouseState CurrentState{ get; set; }
    public GameObject ActiveTool{ get; set; }
    public int Button{ get; set; }
    public Vector2 MousePosition {
        get {
            return mousePosition;
        }
    }
    public float CurrentTime{ get; set; }

    /// <summary>
    /// Leaves CurrentState at UP, the enum's zero value, and ActiveTool null; CurrentTime is never
    /// set by either constructor.
    /// </summary>
    public MouseClickEvent(){}
    public MouseClickEvent(int button, Vector3 mouse, MouseState state, GameObject tool){
		Button = button;
        MouseLocation = mouse;
        CurrentState = state;
        ActiveTool = tool;
    }
    
    public override string ToString()
    {
        return string.Format("[MouseClickEvent: Button={3}, CurrentState={1}, MouseLocation={0},  ActiveTool={2},  MousePosition={4}]", MouseLocation, CurrentState, ActiveTool, Button, MousePosition);
	}
	
	
}
