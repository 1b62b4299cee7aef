using UnityEngine;

public class OutOfBounds : MonoBehaviour {

	private GameObject background;
	private Rect playArea;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Built once from the first Background, treating its scale as its size around its position.
	// Position (0,0) and scale (20,10) give x -10..10 and y -5..5.
	if (background == null)
	{
		background = GameObject.FindGameObjectWithTag("Background");
		float minX = background.transform.position.x - (background.transform.localScale.x/2);
		float minY = background.transform.position.y - (background.transform.localScale.y/2);
	
		playArea = new Rect(minX,minY,background.transform.localScale.x,background.transform.localScale.y);
	}
	
	//check to see if player is outside the background
	//if so, call OnDeath()
	if (!playArea.Contains(transform.position))
	{
		// Sent every frame while outside the area; a receiver is required, otherwise Unity logs an
		// error.
		SendMessage("OnDeath");
	}
	}
}
