using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	
	/// <summary>
	/// Public for assignment from outside; this component never reads it.
	/// </summary>
	public Transform spawnLoc;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
