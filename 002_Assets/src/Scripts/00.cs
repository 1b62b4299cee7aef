/*
 * Character states, five character names and three body parts, all declared inside the ZalvaZo
 * namespace.
 */
namespace ZalvaZo
{
	public enum State
	{
		Ability,
		Jump,
		Ascending,
		Apex,
		Descending,
		Impact,
		Recovery,
		Front,
		Cheer
	}
	
	public enum Character
	{
		Bundi,
		Deevah,
		Djane,
		Martia,
		Meana
	}
	
	public enum Part
	{
		Head,
		Body,
		Feet
	}
}
