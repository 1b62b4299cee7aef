using UnityEngine;
/// <summary>
/// In the case that an object has a player on top of it, the player will be launched into the air a little further than usual.
/// This class instantiates a ground hit effect object in the case of this event happening(when the player is on top of an object and is hit by another object moving towards it).
/// </summary>
public class ObstacleSlam : MonoBehaviour
{
	public GameObject slamPrefab;
	private GameObject slam;
	private bool Active;
	
	// Use this for initialization
	void Start () 
	{
		Active = false;
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	/// <summary>
	/// Spawns at the given contact point rather than the object's position. Each call overwrites
	/// slam, so only the latest effect is tracked.
	/// </summary>
	public void showObstacleHitEffect(Vector3 point)
	{
		slam = Instantiate(slamPrefab, point, transform.rotation) as GameObject;
	}
	
	public void OnDeath()
	{
		Destroy(slam);
	}
	
	public bool IsActive() { return Active; }
		
	public void SetActive(bool active)
	{
		Active = active;
		
		if(!active)
		{
			Destroy(slam);
		}
		else
		{
			// Activation spawns at the object's centre.
			slam = Instantiate(slamPrefab, transform.position, transform.rotation) as GameObject;
		}
	}
}
