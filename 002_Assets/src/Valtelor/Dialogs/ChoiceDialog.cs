/*
 * Draws a two-button choice window with an optional cancel X and reports the choice through
 * onLeftPressed or onRightPressed. Callers set the title, message, labels and layout, then call
 * setActive(true), which parents every rect to the dialog, loads the styles and resets the height
 * adjustment. ChoiceWindow works out that adjustment once per activation from the message, then
 * shifts the dialog, divider, message and buttons by it. Any button closes the dialog and clears
 * both handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChoiceDialog : MonoBehaviour, IDialogRenderer {

        public ARRect overlayARRect;
        public ARRect dialogARRect;
        public ARRect dividerARRect;
        public ARRect messageARRect;
		
		public ARRect button1ARRect;
		public ARRect button2ARRect;

        public ARRect button1StackedARRect;
        public ARRect button2StackedARRect;
		
		public ARRect cancelXARRect;

        public Texture2D dividerTexture;

		GUIStyle overlayStyle;
		GUIStyle dialogStyle;
		GUIStyle subtitleStyle;
		GUIStyle cancelXStyle;

        private bool dialogActive;
        private int depth;
        private string title;
        private string message;
        private string button1;
        private string button2;
        private bool stackButtons;
		
		private bool displayCancelX;
		
		
		public event Action onLeftPressed;
		public event Action onRightPressed;

		private bool checkOnce; 
		/// <summary>
		/// Vertical adjustment in pixels: negative when the message is empty, +60 when the message
		/// is long, 0 otherwise.
		/// </summary>
		private float heightOffset;

        public int getDialogId()
        {
                return 244;
        }

        public bool isActive()
        {
                return dialogActive;
        }

        public void setActive(bool active)
        {
                dialogActive = active;
                if (active) {
                        Init ();
                }
        }

        public int getDepth()
        {
                return depth;
        }

        public void setDepth(int depth)
        {
                this.depth = depth;
        }

        public string getTitle()
        {
                return title;
        }

        public void setTitle(string title)
        {
                this.title = title;
        }

        public string getMessage()
        {
                return message;
        }

        public void setMessage(string message)
        {
                this.message = message;
        }

        public void setButton1(string button1)
        {
                this.button1 = button1;
        }

        public void setButton2(string button2)
        {
                this.button2 = button2;
        }

        public void setStackButtons(bool stackButtons)
        {
                this.stackButtons = stackButtons;
        }
		
		public void setDisplayCancelX(bool displayCancelX)
		{
			this.displayCancelX = displayCancelX;
		}

        private void Init()
        {
                dialogARRect.parent = overlayARRect;
                dividerARRect.parent = dialogARRect;
                messageARRect.parent = dialogARRect;
		
				button1ARRect.parent = dialogARRect;
				button2ARRect.parent = dialogARRect;

                button1StackedARRect.parent = dialogARRect;
                button2StackedARRect.parent = dialogARRect;
				
				cancelXARRect.parent = dialogARRect;
				
                overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
                dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
                subtitleStyle = DialogManager.Instance.dialogSkin.FindStyle("Subtitle");
				cancelXStyle = DialogManager.Instance.dialogSkin.FindStyle("CancelXButton");

				// Resetting here makes ChoiceWindow recompute heightOffset for the message of this
				// activation.
				checkOnce = false;
				heightOffset = 0f;
        }

        public void Draw()
        {
                GUI.depth = getDepth();
                GUI.Window(getDialogId(), overlayARRect.GetRectAR(), ChoiceWindow, String.Empty, overlayStyle);
        }

        private void ChoiceWindow(int id)
        {
                Rect DialogRect = dialogARRect.GetRectAR();
                Rect MessageRect = messageARRect.GetRectAR();
                Rect DividerRect = dividerARRect.GetRectAR();
                Rect Button1Rect = button1ARRect.GetRectAR();
                Rect Button2Rect = button2ARRect.GetRectAR();

				// Example: an empty message with a 40-high message rect gives -40, and a
				// 75-character message gives +60. The flag stops the offset from adding up again
				// on later GUI passes.
				if(!checkOnce)
				{
					if (message == null || message.Equals (string.Empty)) 
					{
						heightOffset -= messageARRect.GetRectAR ().height;
					}
					else if (message.Length >= 60) 
					{
						heightOffset += 60f;
					}

					checkOnce = true;

				}
				// Only a negative offset shrinks the dialog. With +60 the dialog keeps its height,
				// while the divider moves down and the message rect grows by 60.
				if(heightOffset <0)
					DialogRect.height += heightOffset;
				
                GUI.BeginGroup(DialogRect, title, dialogStyle);

			if(displayCancelX)
			{
				// Closes without calling either handler, but still drops both.
				if (GUI.Button(cancelXARRect.GetRectAR( ), string.Empty, cancelXStyle))
				{
						this.setActive( false );
						this.onLeftPressed = null;
						this.onRightPressed = null;
				}
				
				
			}
				
				// With -40 the divider moves up 40, closing the gap left by the missing message.
				DividerRect.y+=heightOffset;
                if (message == null || !message.Equals(string.Empty)) {
							MessageRect.height+=heightOffset;
                        GUI.Label(MessageRect, message, subtitleStyle);
                }

                // The stacked layout swaps in a separate rect for each button.
                if (stackButtons) {
                        Button1Rect = button1StackedARRect.GetRectAR();
                }
				// The buttons follow only a shrink. A positive offset leaves them where they are.
				if(heightOffset<0)
					Button1Rect.y+=heightOffset;
                if (GUI.Button(Button1Rect, button1)) {
                        setActive(false);
						
						if(this.onLeftPressed != null)
							this.onLeftPressed();
						

						// Both handlers are cleared after either choice, so the next showing needs
						// fresh subscriptions.
						this.onLeftPressed = null;
						this.onRightPressed = null;
                }
		
                if (stackButtons) {
                        Button2Rect = button2StackedARRect.GetRectAR();
                }
				if(heightOffset <0)
					Button2Rect.y+=heightOffset;
		
                // The right button mirrors the left one: it closes the dialog, fires
                // onRightPressed and clears both handlers.
                if (GUI.Button(Button2Rect, button2)) {
                        setActive(false);
						
						if(onRightPressed != null)
							onRightPressed();
						
						onRightPressed = null;
						onLeftPressed = null;
                }

                GUI.EndGroup();
        }
	public void showDialog(Dictionary<String, object> data)
	{
		
	}
}
