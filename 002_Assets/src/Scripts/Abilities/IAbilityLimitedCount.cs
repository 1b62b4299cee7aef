/// <summary>
/// A counter contract with a maximum, a current count, a decrement and a reset, where bounds and
/// going below zero are left to implementers.
/// </summary>
public interface IAbilityLimitedCount
{
	int getMaxCount();
	void setMaxCount(int count);
	int getCurrentCount();
	void setCurrentCount(int count);
	void decrementCurrentCount();
	void ResetCount();
}
