using System.Collections.Generic;
using UnityEngine;
using ZalvaZo;

/// <summary>
/// Martia's feet: her tentacles negate the enemies' gravity effects (the Magnets pulling her) while she runs;
/// they pull again when she is gone.
/// </summary>
public class MartiaPassive : AbilityPassive
{
	private List<Magnet> negated = new List<Magnet>();
	
	void OnDestroy ()
	{
		foreach(Magnet magnet in negated)
		{
			if(magnet != null) magnet.enabled = true;
		}
	}
	
	public override Character GetAbilityType() { return Character.Martia; }
	
	public override void SetActive(bool active)
	{
		Active = active;
		if(!active) return;
		
		foreach(Object found in FindObjectsOfType(typeof(Magnet)))
		{
			Magnet magnet = found as Magnet;
			if(magnet.enabled)
			{
				magnet.enabled = false;
				negated.Add(magnet);
			}
		}
	}
}
