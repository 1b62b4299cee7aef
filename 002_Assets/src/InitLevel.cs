/*
 * Controls a level's launch point. InitGame marks the game as running, pans the camera, restarts
 * the timer on the object tagged Finish and then spawns the player. StartGame creates the player
 * from a prefab, hides the launcher and activates abilities for the saved head and foot
 * characters. It then launches the player with a velocity from the saved magnitude and angle,
 * scaled by the foot character. StopGame shows the launcher again and pans back. onClickScript,
 * found in Start, must exist before InitGame or StopGame run.
 */
using UnityEngine;
using System;
using ZalvaZo;

public class InitLevel : MonoBehaviour {
	
	public GameObject dropBallPrefab;
	/// <summary>
	/// Base speed scale for the foot characters; Deevah gets 1.5 times it.
	/// </summary>
	public float velocityMultiplier = 6.0f;
	
	private OnClickScript onClickScript;
	private bool gameStarted = false;
	private bool panToStart = false;
    private Vector3 dropPos;
	
	// Use this for initialization
	void Start () {
		panToStart = false;
		gameStarted = false;
		onClickScript = (OnClickScript)FindObjectOfType(typeof(OnClickScript));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
    void InitGame() {
		onClickScript.setGameState(true);
		
		// Pan Camera to Player
		ScrollingBoundsFollow followCam = Camera.main.gameObject.GetComponent<ScrollingBoundsFollow>();
		followCam.panCameraToStart();
		
		// Restart Time Remaining (Mama)
		GameObject mamaRazziGO = GameObject.FindGameObjectWithTag("Finish");
		mamaRazziGO.SendMessage ("RestartTime", true, SendMessageOptions.RequireReceiver);
		
		// Drop Character
		StartGame();
    }
	
	void StartGame() {
		Vector3 startPos = new Vector3(transform.position.x, transform.position.y, 0.0f);
		
		GameObject player = Instantiate(dropBallPrefab, startPos, transform.rotation) as GameObject;
		player.name = dropBallPrefab.name;
		player.SendMessage("OnJumpEntered", SendMessageOptions.DontRequireReceiver);
 		// Hides the launcher's parts and disables its collider while the player is out; StopGame
 		// restores them.
 		updateRenderState(false);
		
		// Character choices are saved per profile, keyed by name plus account id.
		int profId = MenuManager.Instance.profiles.currentProfile.accountId;
		float startingVelocity = PlayerPrefs.GetFloat("StartingMagnitude", 10.0f);
		float startingAngle = PlayerPrefs.GetFloat("StartingRotation", 0.0f);
		
		// Character Selection
		Character currentHead = Character.Martia;
		string headStr = PlayerPrefs.GetString("CurrentHead" + profId, Character.Martia.ToString());
		// An unknown saved name is logged and the default Martia is kept.
		try {
			currentHead = (Character)Enum.Parse(typeof(Character), headStr);
		}catch(ArgumentException) {
			UnityEngine.Debug.Log(headStr + " is not a member of the Head enumeration.");
		}
			
		Character currentFoot = Character.Martia;
		string footStr = PlayerPrefs.GetString("CurrentFoot" + profId, Character.Martia.ToString());
		try {
			currentFoot = (Character)Enum.Parse(typeof(Character), footStr);
		} catch(ArgumentException) {
			UnityEngine.Debug.Log(footStr + " is not a member of the Foot enumeration.");
		}
		
		// Enable Abilities for Active Character
		enableAbilities(player, currentHead, currentFoot);
		
		float multiplier = 1.0f;
		// Only Deevah differs: with the default 6.0 it gets 6 + 3 = 9, while the other listed
		// characters get 6. A value not listed keeps 1.
		switch (currentFoot) {
			case Character.Bundi:
				multiplier = velocityMultiplier;
				break;
			case Character.Djane:
				multiplier = velocityMultiplier;
				break;
			case Character.Martia:
				multiplier = velocityMultiplier;
				break;
			case Character.Meana:
				multiplier = velocityMultiplier;
				break;
			case Character.Deevah:
				float bonus = (velocityMultiplier * 0.5f);
				multiplier = velocityMultiplier + bonus;
				break;
		}
		
		// E.g. the default magnitude 10 and angle 0 with Martia feet gives velocity (60, 0, 0).
		// The angle, in degrees, rotates this about the z axis.
		float finalVelocity = startingVelocity * multiplier;
		Quaternion rotation	= Quaternion.AngleAxis(startingAngle, Vector3.forward);		
		Vector3 velocity = new Vector3(finalVelocity, 0, 0);
		player.rigidbody.velocity = rotation * velocity;
   
 		// Follow the Player 
		ScrollingBoundsFollow followCam = Camera.main.gameObject.GetComponent<ScrollingBoundsFollow>();
		followCam.setTarget(player);
	}
	
	void StopGame() {
		updateRenderState(true);
		onClickScript.setGameState(false);
		
		// Pan Camera to Start
		ScrollingBoundsFollow followCam = Camera.main.gameObject.GetComponent<ScrollingBoundsFollow>();
		followCam.panCameraToStart();
	}
	
	void updateRenderState(bool state) {
		// Expects children named Head, Body and Feet; a missing one fails at its lookup.
		this.collider.enabled = state;
	
		GameObject child = (GameObject)gameObject.transform.FindChild("Head").gameObject;
		child.renderer.enabled = state;
		
		child = (GameObject)gameObject.transform.FindChild("Body").gameObject;
		child.renderer.enabled = state;
		
		child = (GameObject)gameObject.transform.FindChild("Feet").gameObject;
		child.renderer.enabled = state;
	}
	
	void enableAbilities(GameObject player, Character currentHead, Character currentFoot) {
	
		// AbilityPassive - Feet
		AbilityPassive[] vAbilityPassives = player.GetComponents<AbilityPassive>();
        foreach (AbilityPassive p in vAbilityPassives) {
            if (p.GetAbilityType() == currentFoot) {
                p.SetActive(true);
            } else {
                p.SetActive(false);
            }
        }
		
		// AbilityActive - Head
		AbilityActive[] vAbilityActivates = player.GetComponents<AbilityActive>();
        foreach (AbilityActive p in vAbilityActivates) {
            if (p.GetAbilityType() == currentHead) {
                p.SetActive(true);
            } else {
                p.SetActive(false);
            }
        }
		
		// AbilityTools - Always Enabled
		GameObject[] vAbilityTools = GameObject.FindGameObjectsWithTag("Tool");
		for(int i = 0; i < vAbilityTools.Length; i++) {
			AbilityTool target = vAbilityTools[i].GetComponent<AbilityTool>();
			if(target != null) {
		 		target.enabled = true;	
			}
		}
	}
}
