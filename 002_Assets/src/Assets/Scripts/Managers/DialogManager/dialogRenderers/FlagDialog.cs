/*
 * Shows a modal form for reporting a level with a free-text reason. Each activation runs Init,
 * which links the layout rects to their parents, takes styles from the manager's dialogSkin and
 * resets the reason to defaultReasonText. Submitting sends a flag request and an analytic event
 * for objId, shows a two-second confirmation and hides the form; cancel only hides it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valtelor;


public class FlagDialog : MonoBehaviour, IDialogRenderer
{
    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect reasonRect;
    public ARRect reasonTextRect;
    public ARRect submitButtonRect;
    public ARRect cancelButtonRect;

    public string reasonFontName = "Matiz";
    public int reasonFontSize = 32;

    public string reasonTextFontName = "idolwild";
    public int reasonTextFontSize = 28;

    private GUIStyle overlayStyle;
    private GUIStyle dialogStyle;
    private GUIStyle reasonStyle;
    private GUIStyle reasonTextStyle;

    private string reasonText;
    public string defaultReasonText;

    /// <summary>
    /// Set by DialogManager.ShowFlagDialog before activation and used unchanged when the request is
    /// built.
    /// </summary>
    public FlagObjectType objType;
    public long objId;

    private bool dialogActive = false;
    private int depth = 0;

    #region IDialogRenderer implementation

    public int getDialogId()
    {
        return 301;
    }

    public bool isActive()
    {
        return this.dialogActive;
    }

    /// <summary>
    /// Each activation re-runs Init, so any reason typed during an earlier showing is discarded.
    /// </summary>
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
        // Links the content rects to dialogRect and dialogRect to overlayRect; this is repeated on
        // every activation.
        this.dialogRect.parent = this.overlayRect;
        this.reasonRect.parent = this.dialogRect;
        this.reasonTextRect.parent = this.dialogRect;
        this.submitButtonRect.parent = this.dialogRect;
        this.cancelButtonRect.parent = this.dialogRect;

        this.overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
        this.dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");

        // Copies are made so that changing the alignment does not alter the shared skin styles;
        // the Overlay and Dialog styles are used as they are.
        this.reasonStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("PrimaryTextMedium"));
        this.reasonStyle.alignment = TextAnchor.UpperLeft;

        reasonTextStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("TextField"));
        reasonTextStyle.alignment = TextAnchor.UpperLeft;

        reasonText = defaultReasonText;
    }

    public void Draw()
    {
        GUI.depth = this.getDepth();
        GUI.Window(this.getDialogId(), this.overlayRect.GetRectAR(), DrawWindow, string.Empty, this.overlayStyle);
    }

    private void DrawWindow(int id)
    {
        Rect r = this.dialogRect.GetRectAR();
        GUI.BeginGroup(r, "Flag Level", this.dialogStyle);

        r = this.reasonRect.GetRectAR();
        GUI.Label(r, "Reason?", reasonStyle);

        r = this.reasonTextRect.GetRectAR();
        // The returned text is stored back each pass, which is what keeps the user's typing
        // between GUI calls.
        reasonText = GUI.TextField(r, reasonText, reasonTextStyle);

        r = this.submitButtonRect.GetRectAR();
        if (GUI.Button(r, "submit"))
        {
            var comment = this.reasonText;
            // A reason left at its default text is sent as an empty string, so the placeholder
            // text never reaches the request.
            if (comment.Equals(this.defaultReasonText))
            {
                comment = string.Empty;
            }
            this.FlagObject(comment);
            // Hiding right after submitting means a second press cannot send the request twice
            // from the same showing.
            this.setActive(false);
        }

        r = this.cancelButtonRect.GetRectAR();
        if (GUI.Button(r, "cancel"))
        {
            this.setActive(false);
        }

        GUI.EndGroup();
    }

    private void FlagObject(string reason)
    {
        var request = new FlagObjectRequest(this.objType, this.objId);
        request.FlagDescription = reason;
        APIHandler.Instance.MakeAPIRequest(request);
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Flag_Level, this.objId);

        DialogManager.Instance.ShowTimedDialog(2, "This level has been flagged!", null);
    }

    public void showDialog(Dictionary<string, object> data)
    {
        //do nothing
    }
}
