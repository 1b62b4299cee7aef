/*
 * Shown when a level is solved, offering publish, main menu, continue editing and replay. Publish
 * records the placement of every entity except the start and goal points as hint data on
 * InitToolbar, sets the shared "PublishLevel" PlayerPrefs flag to 1, writes the scene and loads
 * the main menu scene with the audience menu queued. Main menu hides this dialog and asks for
 * confirmation; onReponse then either clears level-related PlayerPrefs and loads the main menu or
 * reopens this dialog. Continue and replay both stop play through InitToolbar and close.
 */
using UnityEngine;
using Valtelor;
using AssemblyCSharpfirstpass;

public class SolutionDialog : MonoBehaviour, IDialogRenderer {
	
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect titleRect;
	public ARRect dividerRect;
	public ARRect buttonRect;
	
	public Texture2D dividerTexture;
	
	/// <summary>
	/// The Vector2 values convert to Vector3 with a z of 0.
	/// </summary>
	public Vector3 publishPos = new Vector2(0.5f, 0.5f);
	public Vector3 continuePos = new Vector2(0.5f, 0.5f);
	public Vector3 replayPos = new Vector2(0.5f, 0.5f);
	public Vector3 mainmenuPos = new Vector2(0.5f, 0.5f);
	
	private GUIStyle titleStyle;
	private GUIStyle overlayStyle;
	
	private InitToolbar initToolbar;
		
	
	private bool dialogActive = false;
	private int depth = 0;
	
	// From IDialogRenderer
	public int getDialogId()
	{
		return (int)Dialogs.SOLUTION_DIALOG;
	}
	
	public bool isActive()
	{
		return dialogActive;
	}
	
	public void setActive(bool active)
	{
		dialogActive = active;
		if(active) {
			Init();
		}
	}
	
	public int getDepth()
	{
		return depth;
	}
	
	public void setDepth(int depth)
	{
		this.depth = depth;
	}
	// End IDialogRenderer
	
	// Use this for initialization
	void Init () {
		dialogRect.parent = overlayRect;
		titleRect.parent = dialogRect;
		dividerRect.parent = dialogRect;
		buttonRect.parent = dialogRect;
		initToolbar = (InitToolbar) FindObjectOfType(typeof(InitToolbar));
		
		titleStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
	}
	
	public void Draw () {
		GUI.depth = getDepth();
		// The window covers the whole screen instead of using overlayRect's layout.
		Rect buttonRect = new Rect(0, 0, Screen.width, Screen.height);
		GUI.Window(getDialogId(), buttonRect, DrawWindow, string.Empty, overlayStyle);	
	}
	
	void DrawWindow(int id)
	{
		Rect buttonRect;
		
		GUI.BeginGroup(dialogRect.GetRectAR());
		buttonRect = titleRect.GetRectAR();
		GUI.Label(buttonRect, "good job!", titleStyle);
		
		buttonRect = dividerRect.GetRectAR();
		
		buttonRect = this.buttonRect.GetRectAR(publishPos);
		if(GUI.Button(buttonRect, "publish level?")) {
			PublishLevel();
		}
		
		buttonRect = this.buttonRect.GetRectAR(mainmenuPos);
		if (GUI.Button(buttonRect, "main menu"))
		{
			setActive(false);
			// The dialog is hidden first, and a declined confirmation reopens it in onReponse.
			DialogManager.Instance.ShowConfirm(new ConfirmDialog.ConfirmResponse (onReponse), "are you sure you would like to quit?");
		}
		
		buttonRect = this.buttonRect.GetRectAR(continuePos);
		if(GUI.Button(buttonRect, "continue editing?")) {
			initToolbar.StopPlay(false);
			setActive(false);
		}
		
		buttonRect = this.buttonRect.GetRectAR(replayPos);
		if(GUI.Button(buttonRect, "replay?")) {
			initToolbar.StopPlay(false);
			setActive(false);
			
		}
		
		GUI.EndGroup();
	}
	
	private void onReponse(bool ok)
	{
		if (ok) 
		{
		    // Quit analytics are sent only for levels not flagged Editable.
		    if (!MenuManager.Instance.GetVariable<bool>("Editable"))
		    {
		        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Quit, MenuManager.Instance.GetVariable<int>("LevelID"));
		    }

			PlayerPrefs.SetString("IsValtelor", "false");
			PlayerPrefs.DeleteKey("LevelFileName");
			PlayerPrefs.DeleteKey("Pack");
			PlayerPrefs.DeleteKey("Level");
			
			// The main menu scene is queued to open the game selection menu.
			MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectGameMenu;
			Application.LoadLevel(MenuManager.Instance.AppSettings.MainMenuScene);
		}
		else 
			setActive(true);
	}
	
	private void PublishLevel()
	{
		EntityComponent[] entities = (EntityComponent[]) FindObjectsOfType(typeof(EntityComponent));
		
		// Sized for all entities minus two, so exactly one StartPoint and one GoalPoint must be
		// among them for every other entity to get a slot.
		int count = entities.Length - 2;
		
		SolutionEntity[] results = new SolutionEntity[count];
		
		int i = 0;
		foreach(EntityComponent e in entities)
		{
			// Matched by name; Component.name is the GameObject's name.
			if(!e.name.Equals("StartPoint") && !e.name.Equals("GoalPoint"))
			{
				
				SolutionEntity ent = new SolutionEntity();
				ent.name = e.gameObject.name;
				// Position and rotation are copied component by component into new values.
				ent.pos = new Vector3(e.gameObject.transform.position.x, e.gameObject.transform.position.y, e.gameObject.transform.position.z);
				ent.rot = new Quaternion(e.gameObject.transform.rotation.x, e.gameObject.transform.rotation.y, e.gameObject.transform.rotation.z, e.gameObject.transform.rotation.w);
				
				float angle;
				Vector3 axis;
				
				e.gameObject.transform.rotation.ToAngleAxis(out angle, out axis);
				
				// ToAngleAxis gives degrees and a unit axis, and keeping the axis's z part gives a
				// signed angle about Z: 90 degrees about (0,0,-1) stores -90.
				ent.angle = axis.z * angle;
				
				results[i++] = ent;
			}
		}
		
		initToolbar.setHintTools(results);
		
		// SaveDialog reads this same key to choose its title and the path its OK button takes.
		PlayerPrefs.SetInt("PublishLevel", 1);
		
		DefaultGameLevel defaultLevel = MenuManager.Instance.ActiveLevel;
		string levelName = string.Empty;
		string levelDescription = string.Empty;
		// With no active level, the scene is written with an empty name and description.
		if (defaultLevel != null) {
			levelName = defaultLevel.LevelName;
			levelDescription = defaultLevel.levelDescription;
		}

		SaveFunctions.writeScene(levelName, levelDescription);
		MenuManager.Instance["MenuToActivate"] = "PCUserAudienceMenu";
		PCUserAudienceMenu.SceneOnGoBack = "Empty Game";
		
		Application.LoadLevel(MenuManager.Instance.AppSettings.MainMenuScene);
		setActive(false);
	}

	public void showDialog(System.Collections.Generic.Dictionary<string, object> data)
	{}
}
