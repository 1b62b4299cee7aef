/*
 * Keeps one sparkle effect trailing just below this object. AccelerateObject replaces any current
 * sparkle with a new one, and Update moves it each frame. SetActive(false) and OnDeath destroy it,
 * while SetActive(true) spawns one at the object's centre.
 */
using UnityEngine;

public class AccelerateParticles : MonoBehaviour, IAbilityTool 
{
	public GameObject sparklesPrefab;
	private GameObject sparkles;
	private bool Active;

	// Use this for initialization
	void Start () 
	{
		Active = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(sparkles != null)
		{
			Vector3 position = transform.position;
			// The sparkle sits world height divided by 1.15 below the centre, so a height of 2.3
			// puts it 2 units down. Its x gets a fresh random jitter of up to 1 unit every frame.
			position.y -= transform.lossyScale.y / 1.15f;
			position.x += Random.Range(-1.0f, 1.0f);
			sparkles.transform.position = position;
		}
	}

	public void AccelerateObject()
	{
		if(sparkles != null) { Destroy(sparkles); }
		Vector3 position = transform.position;
		position.y -= transform.lossyScale.y / 1.15f;
		position.x += Random.Range(-1.0f, 1.0f);
		sparkles = Instantiate(sparklesPrefab, position, transform.rotation) as GameObject;
	}
	
	public void OnDeath()
	{
		Destroy(sparkles);
	}
	
	public bool IsActive() { return Active; }
		
	public void SetActive(bool active)
	{
		Active = active;
		
		if(!active)
		{
			Destroy(sparkles);
		}
		else
		{
			sparkles = Instantiate(sparklesPrefab, transform.position, transform.rotation) as GameObject;		
		}
	}
}
