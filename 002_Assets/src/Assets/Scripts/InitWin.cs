using System;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

/// <summary>
/// The goal of a level (on "GoalPoint", tagged "Finish"). When the player reaches it during a run the level is won:
/// the points are the seconds left of the time limit (the clock restarts with every run), the player leaves, the run stops
/// and the winner dialog shows (a member's score goes to the server; the dialog offers an instant replay of the run);
/// while the player tests a level of their own the solution dialog shows instead.
/// </summary>
public class InitWin : MonoBehaviour
{
    public float timeLimit = 60f;
    public int pointsPerSecond = 10;

    // true while a finished run is replayed: the moving objects keep their places
    public bool instantReplay = false;

    private InitToolbar initToolbar;
    private float startTime;
    private bool won = false;

    void Start()
    {
        initToolbar = GameObject.Find("GameScene").GetComponent<InitToolbar>();
        startTime = Time.time;
    }

    // sent by InitLevel when a run starts
    void RestartTime(bool restart)
    {
        if (restart)
        {
            startTime = Time.time;
            won = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Win(other.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Win(collision.gameObject);
        }
    }

    private void Win(GameObject player)
    {
        if (won || initToolbar == null || !initToolbar.playMode)
        {
            return;
        }
        won = true;

        // the toolbar keeps a score for the active level (InitToolbar.restartLevel); a member's score goes to the server
        if (MenuManager.Instance.ActiveLevel != null && !instantReplay)
        {
            float timeTaken = Time.time - startTime;
            int points = Mathf.CeilToInt(Mathf.Max(0f, timeLimit - timeTaken)) * pointsPerSecond;
            initToolbar.UpdatePoints(initToolbar.GetCurrentSolutionIndex(), points);
            if (!initToolbar.editable && MenuManager.Instance.LoginStatus)
            {
                SendScore(points, Mathf.RoundToInt(timeTaken));
            }
        }
        // the player leaves the level (OnDeathScript.OnWinner) and the run stops
        player.SendMessage("OnWinner", SendMessageOptions.DontRequireReceiver);
        initToolbar.StopPlay(false);

        // a replay ends here: its dialog's "stop" brings the winner dialog back
        if (instantReplay)
        {
            return;
        }
        if (initToolbar.editable)
        {
            DialogManager.Instance.ShowDialog<SolutionDialog>(-10);
        }
        else
        {
            ShowWinnerDialog();
        }
    }

    private void ShowWinnerDialog()
    {
        DialogManager.Instance.ShowWinnerDialog(true, null, initToolbar.restartLevel, null, null, InstantReplay);
    }

    // the winning launch again (InitLevel drops the ball as it was launched), under the instant replay dialog
    private void InstantReplay()
    {
        instantReplay = true;
        DialogManager.Instance.ShowInstantReplay(StopInstantReplay);
        initToolbar.StartPlay();
    }

    private void StopInstantReplay()
    {
        instantReplay = false;
        if (initToolbar.playMode)
        {
            initToolbar.StopPlay(true);
        }
        // the replay dialog's stop shows the winner dialog itself: it gets its actions back here
        PCWinnerDialog winner = DialogManager.Instance.GetDialog<PCWinnerDialog>();
        winner.ShowInstantReplay = true;
        winner.onPlayAgainPressed += initToolbar.restartLevel;
        winner.onInstantReplayPressed += InstantReplay;
    }

    private void SendScore(int points, int timeTaken)
    {
        ScoreUpdateRequest request = new ScoreUpdateRequest();
        request.MissionId = MenuManager.Instance.MissionId;
        request.GameId = MenuManager.Instance.GameId;
        request.PackId = MenuManager.Instance.PackId;
        request.GameLevelId = MenuManager.Instance.ActiveLevel.GameLevelId;
        request.Points = points;
        request.TimeTaken = timeTaken;
        request.TicketsEarned = initToolbar.GetLevelTickets();
        request.OnRequestCompletion += ScoreUpdated;
        ValtelorAPI.UpdateScore(request);
    }

    // the answer's messages complete the level, unlock the next, complete the pack or mission; the profile is saved
    private void ScoreUpdated(APIRequest request)
    {
        AppResponse response = request.GetResponse<AppResponse>();
        if (response != null && response.valid)
        {
            new AppDataHelper().ParseAppResponse(response);
        }
    }

    // the character rescued by finishing the pack: the character item the pack's tickets give; the pack of the character
    // chosen on the first run (held already) rescues the first pack's instead, as the server gives it
    public static PurchaseItemData GetNextCharacterToUnlock(DefaultGamePack pack)
    {
        if (pack == null)
        {
            return null;
        }

        UserProfile profile = MenuManager.Instance.profiles.currentProfile;
        string original = PlayerPrefs.GetString("OriginalCharacter" + profile.accountId, string.Empty);
        List<PurchaseItemData> items = profile.appInfo.purchaseItems;
        foreach (TicketData ticket in pack.tickets)
        {
            if (ticket.ObjectType != TicketObjectType.APPLICATION)
            {
                continue;
            }

            foreach (PurchaseItemData item in items)
            {
                if (item.Id == ticket.objectId && IsCharacter(item.Name))
                {
                    return item.Name == original && pack != profile.packs[0] ? GetNextCharacterToUnlock(profile.packs[0]) : item;
                }
            }
        }
        return null;
    }

    private static bool IsCharacter(string name)
    {
        return !string.IsNullOrEmpty(name) && Enum.IsDefined(typeof(ZalvaZo.Character), name);
    }
}
