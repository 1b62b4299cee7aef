/*
 * A tool-ability contract limited to reading and setting an active flag, with no Character type.
 */
using ZalvaZo;

public interface IAbilityTool
{	
	bool IsActive();
	void SetActive(bool active);
}
