using UnityEngine;
using ZalvaZo;

/// <summary>
/// Meana's head: her mohawk and sunglasses turn her invisible (RenderInvisibility) for a brief moment.
/// </summary>
public class MeanaActive : AbilityActive
{
	public override Character GetAbilityType() { return Character.Meana; }
	
	protected override bool StartEffect()
	{
		Debug.Log("Meana goes invisible");
		SendMessage("GoInvisible", SendMessageOptions.RequireReceiver);
		return true;
	}
	
	protected override void EndEffect()
	{
		SendMessage("GoVisible", SendMessageOptions.RequireReceiver);
	}
}
