/// <summary>
/// Window ids of the game dialogs (the other dialogs use 201-206, 212, 213, 244 and 301).
/// </summary>
public enum Dialogs
{
	SAVE_DIALOG = 207,
	SELECT_OPTIONS_DIALOG = 208,
	SHOW_LEVEL_DIALOG = 209,
	SOLUTION_DIALOG = 210
}
