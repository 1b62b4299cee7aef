/*
 * A dialog driven through IDialogRenderer. setActive(true) runs Init, which parents the rects,
 * loads the styles and clears the text. Draw opens a GUI.Window whose body, DrawWindow, lays out
 * the label, the text field and the two buttons. Submit trims the text, refuses an empty comment,
 * and otherwise passes it to PostComment and closes at once. The request's callbacks then report
 * the outcome in separate dialogs after this one is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

/// <summary>
/// "comment" from the winner dialog: writes a comment on the level just played and posts it to the server.
/// </summary>
public class RateDialog : MonoBehaviour, IDialogRenderer
{
    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect commentLabelRect;
    public ARRect commentTextRect;
    public ARRect submitButtonRect;
    public ARRect cancelButtonRect;

    private GUIStyle overlayStyle;
    private GUIStyle dialogStyle;
    private GUIStyle commentLabelStyle;
    private GUIStyle commentTextStyle;

    /// <summary>
    /// Holds the field's text between frames, because GUI.TextField returns the edited value on
    /// each call and keeps nothing itself.
    /// </summary>
    private string commentText = string.Empty;

    private bool dialogActive = false;
    private int depth = 0;

    #region IDialogRenderer implementation

    public int getDialogId()
    {
        // The fixed id passed to GUI.Window; IMGUI needs it to differ from the ids of other
        // windows drawn in the same frame.
        return 211;
    }

    public bool isActive()
    {
        return this.dialogActive;
    }

    public void setActive(bool active)
    {
        this.dialogActive = active;

        // Init runs only on activation, so each opening starts with an empty comment; closing
        // clears nothing.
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
        this.dialogRect.parent = this.overlayRect;
        this.commentLabelRect.parent = this.dialogRect;
        this.commentTextRect.parent = this.dialogRect;
        this.submitButtonRect.parent = this.dialogRect;
        this.cancelButtonRect.parent = this.dialogRect;

        this.overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
        this.dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");

        // Copied before the alignment change so the dialog skin's shared style is left as it is.
        // Overlay and Dialog are used unchanged and need no copy.
        this.commentLabelStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("PrimaryTextMedium"));
        this.commentLabelStyle.alignment = TextAnchor.UpperLeft;

        this.commentTextStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("TextField"));
        this.commentTextStyle.alignment = TextAnchor.UpperLeft;

        this.commentText = string.Empty;
    }

    public void Draw()
    {
        GUI.depth = this.getDepth();
        GUI.Window(this.getDialogId(), this.overlayRect.GetRectAR(), DrawWindow, string.Empty, this.overlayStyle);
    }

    private void DrawWindow(int id)
    {
        Rect r = this.dialogRect.GetRectAR();
        // Every path through the buttons falls through to the matching EndGroup below, so the
        // group is always closed.
        GUI.BeginGroup(r, "Comment", this.dialogStyle);

        r = this.commentLabelRect.GetRectAR();
        GUI.Label(r, "Your comment?", this.commentLabelStyle);

        r = this.commentTextRect.GetRectAR();
        this.commentText = GUI.TextField(r, this.commentText, this.commentTextStyle);

        r = this.submitButtonRect.GetRectAR();
        if (GUI.Button(r, "submit"))
        {
            // Only the trimmed text counts: a comment made only of spaces gets the two-second hint
            // and the dialog stays open.
            if (string.IsNullOrEmpty(this.commentText.Trim()))
            {
                DialogManager.Instance.ShowTimedDialog(2, "Please write a comment first.", null);
            }
            else
            {
                this.PostComment(this.commentText.Trim());
                this.setActive(false);
            }
        }

        r = this.cancelButtonRect.GetRectAR();
        if (GUI.Button(r, "cancel"))
        {
            this.setActive(false);
        }

        GUI.EndGroup();
    }

    private void PostComment(string comment)
    {
        CommentPostRequest request = new CommentPostRequest();
        // The comment is attached to whatever level id MenuManager holds when submit is pressed.
        request.CommentableType = FlagObjectType.GAME_LEVEL;
        request.CommentableId = MenuManager.Instance.LevelId;
        request.Comment = comment;
        request.ExternalData = new APILoadingData(true, true, false, "posting comment . . .");
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += delegate(APIRequest obj)
        {
            // A valid response gets a confirmation. An invalid one shows the server's message when
            // it has one, and the generic error when it has none or the body did not parse.
            DefaultGSONResponse response = obj.GetResponse<DefaultGSONResponse>();
            if (response != null && response.valid)
            {
                DialogManager.Instance.ShowTimedDialog(2, "Your comment has been posted!", null);
            }
            else if (response != null && !string.IsNullOrEmpty(response.message))
            {
                DialogManager.Instance.ShowAlert(response.message);
            }
            else
            {
                DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
            }
        };
        // Error and failure are separate events, each with its own message; neither one retries.
        request.OnRequestError += delegate(APIRequest obj)
        {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        };
        request.OnRequestFailed += delegate(APIRequest obj)
        {
            DialogManager.Instance.ShowTimedDialog(2, "Not Connected To Internet.", null);
        };
        APIHandler.Instance.MakeAPIRequest(request);
    }

    #region IDialogRenderer implementation

    /// <summary>
    /// Ignores the data: everything the dialog needs comes from MenuManager and its own fields.
    /// </summary>
    public void showDialog(Dictionary<string, object> data)
    {
        //do nothing
    }

    #endregion
}
