using UnityEngine;

/// <summary>
/// On the "GameScene" object beside InitToolbar: the hint button's handler. InitToolbar.HintButtonPressed sends the
/// level ("SetLevel") and asks for a hint ("UseHint" with the toolbar method that shows it); the player confirms
/// in the hint dialog, then the toolbar shows the next solution tools.
/// </summary>
public class HintScript : MonoBehaviour
{
    private DefaultGameLevel level;

    void SetLevel(DefaultGameLevel level)
    {
        this.level = level;
    }

    void UseHint(string showHints)
    {
        string levelName = level != null ? level.LevelName : string.Empty;
        DialogManager.Instance.ShowHintConfirm(delegate(bool ok)
        {
            if (ok)
            {
                SendMessage(showHints);
            }
        }, "use a hint?", "show the next tool of the solution of " + levelName + "?");
    }
}
