// Pack ids of the packs that hold no real pack: the user's own (saved) levels, UserProfile.savedPack,
// and the community levels, UserProfile.communityPack. AppDataHelper and the menus use the same numbers.
public enum DefaultPackId
{
	/// <summary>
	/// -1 is the user's saved pack and -2 the community pack; getGamePackById maps them.
	/// </summary>
	COMMUNITY = -2,
	REAL_DEACTIVATED = -1
}
