/*
 * An active-ability contract that reports its Character and active flag, and adds enter, stay and
 * exit hooks for implementers to call.
 */
using ZalvaZo;

public interface IAbilityActive
{
	Character GetAbilityType();
	bool IsActive();
	void SetActive(bool active);
	
	void OnAbilityEnter();
	void OnAbilityStay();
	void OnAbilityExit();
}
