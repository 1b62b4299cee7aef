using UnityEngine;

/// <summary>
/// Holds a level's name, size and layer count, with no behaviour of its own.
/// </summary>
public class SelectLevelScene : MonoBehaviour {

	public string levelName;
	public string size;
	public int layers;
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
