/*
 * Shows a stop button over an instant replay. Activation takes the InstantReplayOverlay style and
 * links its rects. Pressing stop runs the OnStop subscribers once, clears them, hides this dialog
 * and reopens PCWinnerDialog at depth -10.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;

public class InstantReplayDialog : MonoBehaviour, IDialogRenderer
{
    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect stopButtonRect;

    private GUIStyle overlayStyle;

    private bool dialogActive = false;
    private int depth;

    /// <summary>
    /// Subscribed by DialogManager.ShowInstantReplay when a non-null callback is given.
    /// </summary>
    public event System.Action OnStop;

    public InstantReplayDialog()
    {
    }

    #region IDialogRenderer implementation

    public int getDialogId()
    {
        return 213;
    }

    public bool isActive()
    {
        return this.dialogActive;
    }

    public void setActive(bool active)
    {
        this.dialogActive = active;
        if (active)
        {
            this.Init();
        }
    }

    public int getDepth()
    {
        return this.depth;
    }

    public void setDepth(int depth)
    {
        this.depth = depth;
    }

    #endregion

    private void Init()
    {
        this.overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("InstantReplayOverlay");
        this.dialogRect.parent = this.overlayRect;
        this.stopButtonRect.parent = this.dialogRect;
    }

    void Update()
    {
    }

    public void Draw()
    {
        GUI.depth = this.getDepth();
        GUI.Window(this.getDialogId(), this.overlayRect.GetRectAR(), this.DrawWindow, string.Empty, this.overlayStyle);
    }

    private void DrawWindow(int id)
    {
        Rect r = this.dialogRect.GetRectAR();
        GUI.BeginGroup(r);

        if (GUI.Button(this.stopButtonRect.GetRectAR(), "stop"))
        {
            if(this.OnStop != null)
            {
                OnStop();
            }
            // Clearing after the call means a callback added for one replay never runs for the
            // next.
            OnStop = null;
            setActive(false);
            // Reopens the winner dialog by type name through ShowDialog, without the data
            // dictionary that the ShowWinnerDialog methods pass.
            DialogManager.Instance.ShowDialog<PCWinnerDialog>(-10);
        }

        GUI.EndGroup();
    }

    #region IDialogRenderer implementation

    public void showDialog(Dictionary<string, object> data)
    {
        //do nothing
    }

    #endregion
}
