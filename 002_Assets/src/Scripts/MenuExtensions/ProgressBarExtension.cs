using UnityEngine;

/// <summary>
/// The progress bar extension displays the current group progress as well as an arbitrary message
/// </summary>
public class ProgressBarExtension : MonoBehaviour
{
	/// <summary>
	/// The target value, clamped to 0..1. Progress is the displayed value, which Update moves
	/// toward it.
	/// </summary>
	private float tempProgress = 0;

	public ARRect windowRect;					// defines the window dimentions of the progress bar.

	public Texture underlayProgress;			// Defines the texture that goes behind the progress overlay.
	public ARRect underlayRect;					// Provides the rect size of the underlay texture.

	public Texture centerProgress;				// Defines the texture that overlays as the progress increases.
	public ARRect centerRect;					// Provides the rect size of the progress overlay.

	public ARRect progressTextRect;				// Provides the rect area for the text sub-message/status area


	public float Progress { get; set; }	// current progress value

	public string ProgressText { get; set; } //message to be displayed

	private GUIStyle progressTextStyle;			// Style to use for drawing progress bar text
	
	/// <summary>
	/// If the timed increment flag is set, then when the progress is changed, instead of jumping to a value, will increment by small amounts over a short amount of time.
	/// </summary>
	public bool timedIncrement = false;

	/// <summary>
	/// if timedIncrement is true, the value that progress is incremented by each frame.
	/// </summary>
	public float timedIncrementAmount = 0;
	
	private GUIStyle progressBarStyle;
	
	private GUIStyle windowStyle;

	void Start()
    {
		this.progressTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("MiddleCenterText"));
		this.progressTextStyle.normal.textColor = Color.black;

		this.progressBarStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ProgressBar"));

        this.windowStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ContainerWindow"));
	}
	
	void Update()
    {
		// The bar climbs by timedIncrementAmount each frame and never passes the target, while a
		// lower target applies at once. Example: 0.2 toward 0.5 by 0.1 goes 0.3, 0.4, 0.5. With an
		// amount of 0 it never moves.
		if(this.timedIncrement)
			this.Progress = Mathf.Min( this.tempProgress, this.Progress + this.timedIncrementAmount);
		else
			this.Progress = this.tempProgress;
	}

	void OnGUI()
	{
		//returns a scaled rect based on the defined dimentions of the screen.
        int windowID = 1;
		GUI.Window(windowID, this.windowRect.GetRectAR(), DrawProgress, string.Empty, this.windowStyle);
	}

	private void DrawProgress(int id)
    {
		Rect parentRect = this.underlayRect.GetRectAR();

		GUI.BeginGroup(parentRect);
		
		if(this.underlayProgress != null)
			GUI.Box(new Rect(0,0, parentRect.width, parentRect.height), this.underlayProgress, this.progressBarStyle); // progress container.
		
		// This group, at width times Progress, clips the full-width fill texture. At 0.25 on a 400
		// wide bar, the left 100 show.
		GUI.BeginGroup(new Rect(0,0, parentRect.width * this.Progress, parentRect.height));		
		GUI.Box(new Rect(0,0, parentRect.width, parentRect.height), this.centerProgress, this.progressBarStyle);
		GUI.EndGroup(); // mask the progress texture.
		
		GUI.EndGroup();

		if(this.ProgressText != null)
			GUI.Label(this.progressTextRect.GetRectAR(), ProgressText, progressTextStyle); // progress bar text
	}

	public void SetProgression(float progress, string text)
	{
		// A new value first snaps the display to the previous target, so the last climb finishes
		// before the next one starts.
		if(this.timedIncrement)
			this.Progress = this.tempProgress;

		this.tempProgress = Mathf.Clamp01(progress);
		this.ProgressText = text;
	}
	
	private bool LoadComplete(){
		return this.Progress >= 1;
	}
}
