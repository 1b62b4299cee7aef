/// <summary>
/// A story line for FadeStoryMessage.ShowMessage: the text and how fast it fades (0 keeps it up).
/// </summary>
public class FadeData {
    public string message;
    public float speed;

    /// <summary>
    /// Stores both values as given; neither a null message nor a negative speed is checked.
    /// </summary>
    public FadeData(string message, float speed) {
        this.message = message;
        this.speed = speed;
    }
}
