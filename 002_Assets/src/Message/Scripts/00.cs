/// <summary>
/// A listener callback that takes MessageParams, plus MessageMode, a two-value choice between
/// Update and Immediate.
/// </summary>
public delegate void ListenerAction(MessageParams message);

public enum MessageMode {
	Update,
	Immediate
};
