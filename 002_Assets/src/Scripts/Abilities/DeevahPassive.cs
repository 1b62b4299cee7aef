using UnityEngine;
using ZalvaZo;

/// <summary>
/// Deevah's feet: her mermaid tail makes her faster than any other (InitLevel gives her feet the speed bonus);
/// the sparkles under her show it (AccelerateParticles).
/// </summary>
public class DeevahPassive : AbilityPassive
{
	public override Character GetAbilityType() { return Character.Deevah; }
	
	public override void SetActive(bool active)
	{
		Active = active;
		GetComponent<AccelerateParticles>().SetActive(active);
	}
}
