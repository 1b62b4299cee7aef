/*
 * Starts disabled; each enabling logs a Level_Created analytic, switches itself off again, turns
 * on editor mode and opens the load dialog for the active level.
 */
using UnityEngine;
using Valtelor;

public class UserLevelObjectsMenu : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		this.enabled = false;
	}
	void Start () {
	}
	void OnEnable () {
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Created);
		loadUserLevel ();
	}
	private void loadUserLevel () {
		this.enabled = false;
		MenuManager.Instance ["editorMode"] = true;
		DialogManager.Instance.ShowLoadLevel (MenuManager.Instance.ActiveLevel.LevelName);

	}
}
