/*
 * Turns the first screen touch into drag, tap and fling changes to scrollPosition, as a component
 * whose Update Unity calls each frame. The raw touch passes through GetScreenTouch, which keeps
 * the last accepted touch in mouseTouch so small movements after Began and resting frames are
 * filtered. It also lays out fixed-size spacers with GUILayout and tallies their sizes until
 * resetSpacerCount.
 */
using UnityEngine;


public class ScrollableView:MonoBehaviour
{
	private const float inertiaDuration = 1.5f;

	
	public bool allowHorizontalScrolling;
	
	public bool allowVerticalScrolling = true;
	public Vector2 scrollPosition = Vector2.zero;
	private Vector2 scrollVelocity = Vector2.zero;
	public float scrollSpeed = 1;
	/// <summary>
	/// True from Began until the first Moved frame; while true, Ended starts no fling.
	/// </summary>
	public bool selected;
	
	private MyTouch mouseTouch;
	private bool mouseDown;
	private bool Active;
	private float timeTouchPhaseEnded;
	public float defaultMoveSensitivity;
	 
	private void Update()
	{
		MyTouch t = GetTouch();
		if (t == null)
		{
			selected = false;
			if (scrollVelocity != Vector2.zero)
			{
				// Lerp clamps t1 to 1: speed drops linearly to zero 1.5 s after release, and the
				// velocity is cleared when t1 reaches 1.5, at 2.25 s.
				float t1 = (Time.time-timeTouchPhaseEnded) / inertiaDuration;
				if (allowVerticalScrolling){
					float deltaPosition1 = Mathf.Lerp(scrollVelocity.y, 0, t1);
					scrollPosition.y += deltaPosition1 * Time.deltaTime;
				}
				if (allowHorizontalScrolling){
					float deltaPosition1 = Mathf.Lerp(scrollVelocity.x, 0, t1);
					scrollPosition.x -= deltaPosition1 * Time.deltaTime;
				}
				if (t1 >= inertiaDuration)
					scrollVelocity = Vector2.zero;
			}
		}
		else if (t.phase == TouchPhase.Began)
		{
			selected = true;
			// A new touch stops any fling still running.
			scrollVelocity = Vector2.zero;
		}
		else if (t.phase == TouchPhase.Canceled)
		{
			selected = false;
			
		}
		else if (t.phase == TouchPhase.Moved)
		{
			selected = false;
			// Each moved pixel scrolls scrollSpeed+2 units, e.g. 5 px at scrollSpeed 1 moves 15; x
			// is subtracted, y added.
			if (allowVerticalScrolling)
				scrollPosition.y += t.deltaPosition.y * (scrollSpeed + 2);
			if (allowHorizontalScrolling)
				scrollPosition.x -= t.deltaPosition.x * (scrollSpeed + 2);
		}
		else if (t.phase == TouchPhase.Ended)
		{
			if (selected)
				return;
			// Fling only if the final frame moved 10 px or more; velocity is that delta per
			// second, truncated to int, times scrollSpeed+2.
			if (Mathf.Abs(t.deltaPosition.y) >= 10 && allowVerticalScrolling)
				scrollVelocity.y = (int)(t.deltaPosition.y / t.deltaTime) * (scrollSpeed + 2);
			if (Mathf.Abs(t.deltaPosition.x) >= 10 && allowHorizontalScrolling)
				scrollVelocity.x = (int)(t.deltaPosition.x / t.deltaTime) * (scrollSpeed + 2);
			timeTouchPhaseEnded = Time.time;
		}
	}
	
	private MyTouch GetTouch(){
		if (Input.touchCount == 0)
			return null;
		return GetScreenTouch(Input.touches[0]);
	}
	
	/// <summary>
	/// Mouse version of a touch, with y flipped to GUI coordinates; a press becomes Began only
	/// inside CheckBounds, here the whole screen, and release yields one Ended touch.
	/// </summary>
	private MyTouch GetMouseTouch(){
		bool isMouseDown = Input.GetMouseButton(0);
		Vector2 mousePos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
		
		if (mouseDown)	{
			if (Active){
				if (isMouseDown){
					MyTouch touch = new MyTouch();
					touch.fingerId = 0;
					touch.deltaPosition = mousePos - mouseTouch.position;
					touch.phase = TouchPhase.Moved;
					touch.position = mousePos;
					touch.deltaTime = Time.deltaTime;
					
					if (mouseTouch.phase == TouchPhase.Began){
						Vector2 distance = mouseTouch.position - touch.position;
						if (distance.magnitude < GetMoveSensitivity())
							return mouseTouch;
					}
					mouseTouch = touch;
				}
				else	{
					mouseTouch.fingerId = 0;
					mouseTouch.deltaPosition = mousePos - mouseTouch.position;
					mouseTouch.phase = TouchPhase.Ended;
					mouseTouch.position = mousePos;
					mouseTouch.deltaTime = Time.deltaTime;
					Active = false;
				}
			}
		}
		else if (isMouseDown){
			if (CheckBounds(mousePos)){
				mouseTouch = new MyTouch();
				mouseTouch.fingerId = 0;
				mouseTouch.deltaPosition = Vector2.zero;
				mouseTouch.phase = TouchPhase.Began;
				mouseTouch.position = mousePos;
				mouseTouch.deltaTime = 0;
				Active = true;
			}
			else	{
				Active = false;
			}
		}
		else	{
			mouseTouch = null;
		}
		
		mouseDown = isMouseDown;
		return mouseTouch;
	}
	
	private  MyTouch GetScreenTouch(Touch touch){
		switch(touch.phase){	
			case TouchPhase.Began:
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				mouseTouch = new MyTouch(touch);
				break;
			case TouchPhase.Moved:
				MyTouch temp = new MyTouch(touch);
				// A Moved touch inside the sensitivity radius of the Began point is dropped and
				// Began returned again, so slight jitter still counts as a tap.
				if (mouseTouch.phase != TouchPhase.Began || (mouseTouch.position-temp.position).magnitude >= GetMoveSensitivity())
					mouseTouch = temp;
				break;
			case TouchPhase.Stationary:
				// Zeroed so resting frames do not reapply the last drag delta.
				if (mouseTouch != null && mouseTouch.phase == TouchPhase.Moved)
					mouseTouch.deltaPosition = Vector2.zero;
				break;
		}
		return mouseTouch;
	}
	
	/// <summary>
	/// Drag threshold in pixels: own default plus the app-wide setting.
	/// </summary>
	private float GetMoveSensitivity(){
		return defaultMoveSensitivity + MenuManager.Instance.AppSettings.BaseScrollViewSpeed;
	}
	
	private bool CheckBounds(Vector2 mouse){
		return mouse.x>=0 && mouse.x<=Screen.width && mouse.y>=0 && mouse.y<=Screen.height;
	}
	
	//draw element in both direction, 
	public Rect drawHorizontalSpacer(float width,float height)
	{
		ARRect ar = new ARRect();
		ar.rect.width = width;
		ar.rect.height = height;
		
		// Size is passed through GetRectAR before layout, and the converted rect is returned.
		Rect rect = ar.GetRectAR();
		drawHorizontalSpacer(rect);
		
		return rect;
	}
	
	/// <summary>
	/// Occupies rect's size with an empty fixed-size label and adds its height to the total; two of
	/// 40 and 60 give spacerHeight 100.
	/// </summary>
	public void drawHorizontalSpacer(Rect rect)
	{
		GUILayout.BeginHorizontal(GUILayout.Width(rect.width),GUILayout.Height(rect.height)); //element size
		GUILayout.BeginVertical(GUILayout.Width(rect.width),GUILayout.Height(rect.height));
		GUILayout.Label("",GUILayout.Width(rect.width),GUILayout.Height(rect.height));	
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		spacerCount.height += rect.height;
	}
	
	public Rect drawVerticalSpacer(float width,float height)
	{
		ARRect ar = new ARRect();
		ar.rect.width = width;
		ar.rect.height = height;
		
		Rect rect = ar.GetRectAR();
		drawVerticalSpacer(rect);
		
		
		return rect;
		
	}
	
	/// <summary>
	/// Adds width, not height, to the running total.
	/// </summary>
	public void drawVerticalSpacer(Rect rect)
	{
		GUILayout.BeginVertical(GUILayout.Width(rect.width),GUILayout.Height(rect.height));
		GUILayout.Label("",GUILayout.Width(rect.width),GUILayout.Height(rect.height));	
		GUILayout.EndVertical();
		spacerCount.width += rect.width;
	}
	
	private Rect spacerCount;
	
	/// <summary>
	/// Totals grow with every spacer drawn until reset.
	/// </summary>
	public void resetSpacerCount() {
		spacerCount = new Rect(0f, 0f, 0f, 0f);
	}
	
	public float spacerWidth() {
		return spacerCount.width;
	}
	
	public float spacerHeight() {
		return spacerCount.height;
	}
}
