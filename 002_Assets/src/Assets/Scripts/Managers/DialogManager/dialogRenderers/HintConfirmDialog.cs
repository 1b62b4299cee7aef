/*
 * Extends the confirm dialog with a display of the player's ticket count under the message. Init
 * adds two rects under the base dialog rect and takes the Title and Subtitle styles. Draw replaces
 * the base window with one that draws the title, message, count label and value, then two buttons
 * that report true or false through ExecuteOnResponse and hide the dialog.
 */
using UnityEngine;

public class HintConfirmDialog : ConfirmDialog
{
    public ARRect ticketCountRect;
    public ARRect ticketValueRect;

    protected GUIStyle ticketCountStyle;
    protected GUIStyle ticketValueStyle;

    public HintConfirmDialog() : base()
    {
    }

    protected override void Init()
    {
        // The base Init runs first so that dialogARRect and the shared styles exist before the
        // ticket rects are attached to them.
        base.Init();
        this.ticketCountRect.parent = this.dialogARRect;
        this.ticketValueRect.parent = this.dialogARRect;

        this.ticketCountStyle = DialogManager.Instance.dialogSkin.FindStyle("Title");
        this.ticketValueStyle = DialogManager.Instance.dialogSkin.FindStyle("Subtitle");
    }

    public override void Draw()
    {
        GUI.depth = this.getDepth();
        GUI.Window(this.getDialogId(), this.overlayARRect.GetRectAR(), this.ConfirmWindow, string.Empty, this.overlayStyle);
    }

    /**
     * This function handles the GUI for the confirm dialogs
     * */
    private void ConfirmWindow(int id)
    {
        Rect r;
        GUI.BeginGroup(this.dialogARRect.GetRectAR(), this.getTitle(), this.dialogStyle);
        GUI.Label(this.messageARRect.GetRectAR(), this.getMessage(), this.subtitleStyle);

        r = this.ticketCountRect.GetRectAR();
        // The label reads "your <currency name>:", using the app's configured currency string in
        // lower case.
        GUI.Label(r, string.Format("your {0}:", MenuManager.Instance.AppSettings.TicketCurrencyString.ToLower()), this.ticketCountStyle);
        // Formatted with the "0" pattern, so the value is shown with no decimal places.
        string ticketCountString = MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable.ToString("0");
        r = this.ticketValueRect.GetRectAR();
        GUI.Label(r, ticketCountString, this.ticketValueStyle);

        r = this.okButtonARRect.GetRectAR();
        // With StackButtons, the stacked rects replace the side-by-side ones, and both buttons
        // switch together.
        if (this.StackButtons)
        {
            r = this.okButtonStackedARRect.GetRectAR();
        }
        if (GUI.Button(r, this.Button1))
        {
            // The response is reported before the dialog hides, so the handler runs while the
            // dialog is still active.
            this.ExecuteOnResponse(true);
            this.setActive(false);
        }

        r = this.cancelButtonARRect.GetRectAR();
        if (this.StackButtons)
        {
            r = this.cancelButtonStackedARRect.GetRectAR();
        }
        if (GUI.Button(r, this.Button2))
        {
            this.ExecuteOnResponse(false);
            this.setActive(false);
        }
        GUI.EndGroup();
    }
}
