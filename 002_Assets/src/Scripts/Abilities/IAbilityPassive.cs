/*
 * A passive-ability contract with its Character type and active flag only, and no enter, stay or
 * exit hooks.
 */
using ZalvaZo;

public interface IAbilityPassive
{
	Character GetAbilityType();
	bool IsActive();
	void SetActive(bool active);
}
