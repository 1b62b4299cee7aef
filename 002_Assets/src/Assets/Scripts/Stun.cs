/*
 * While its GameObject is active, keeps a visual effect following it. Every frame it stuns each
 * Stunnable component on the objects from GetObjectsByTags that lie within radiusOfEffect, and
 * unstuns those farther away. Deactivating it through SetActive, disabling it, or destroying it
 * removes the effect or unstuns every such object.
 */
using System.Collections.Generic;
using UnityEngine;
public class Stun : AbilityTool {
    public GameObject visualEffect;
    private GameObject effect;
    public float radiusOfEffect = 8.0f;
    private List<GameObject> stunnableObjects = new List<GameObject>();
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(IsActive())
		{
			if(effect == null)
			{
				Vector3 position = gameObject.transform.position;
			// z is fixed at 5 only when the effect spawns; afterwards only x and y follow the
			// object.
			position.z = 5.0f;
            effect = Instantiate(visualEffect, position, gameObject.transform.rotation) as GameObject;
			}
			else
			{
				Vector3 position = effect.transform.position;
				position.x = gameObject.transform.position.x;
				position.y = gameObject.transform.position.y;
				effect.transform.position = position;
			}
			CreateEffect();
		}
	}
	
	private void CreateEffect()
	{
        stunnableObjects = GetObjectsByTags();

        foreach (GameObject o in stunnableObjects)
		{
			Stunnable[] stunnable = o.GetComponents<Stunnable>();

            float distance = Vector3.Distance(gameObject.transform.position, o.gameObject.transform.position);
			
			// The boundary is inclusive, so with the default radius an object exactly 8 units away
			// is stunned.
			if(distance <= radiusOfEffect)
			{
				foreach(Stunnable s in stunnable)
				{
					s.Stun();
				}
			}
			else
			{
				foreach(Stunnable s in stunnable)
				{
					s.UnStun();
				}
			}
		}
	}
	
	void OnDestroy()
	{
		Destroy(effect);
		MassUnstun();
	}
	
	void OnDisable()
	{
		Destroy(effect);
		MassUnstun();
	}
	
	private void MassUnstun()
	{
		 stunnableObjects = GetObjectsByTags();
		
        foreach (GameObject o in stunnableObjects)
		{
			Stunnable[] stunnable = o.GetComponents<Stunnable>();

			foreach(Stunnable s in stunnable)
			{
				s.UnStun();
			}
		}
	}
	
	public override bool IsActive()
	{
		// Reports the GameObject's own active flag, so Update only does work while the object is
		// active.
		return gameObject.active;
	}
	
	public override void SetActive(bool active)
	{
		gameObject.active = active;
		
		if(!active)
		{
			MassUnstun();
		}
	}
}
