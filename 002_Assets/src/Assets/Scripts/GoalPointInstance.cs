/*
 * Keeps one goal point: a newer instance's Awake destroys the earlier one's game object.
 */
using UnityEngine;

public class GoalPointInstance : MonoBehaviour {
	
	private static GoalPointInstance Instance;
	
	void Awake()
	{
        if (Instance != null && Instance != this)
            Destroy(Instance.gameObject);

        Instance = this;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
