/*
 * A multiline text box that speaks typed characters and some keys, and on Return with non-empty
 * text speaks a confirmation, waits for it, then raises BlindMemoryEnterEvent.
 */
using System;
using System.Windows.Forms;

public class BlindMemoryTextBox : TextBox
{
	// Define the event.
    public event EventHandler BlindMemoryEnterEvent;

	public BlindMemoryTextBox()
    {
        this.AcceptsReturn = true;
        this.Multiline = true;
    }

    /// <summary>
    /// Base handling is not called, so KeyPress handlers attached to this box are not raised.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        // Only characters above space are spoken, so space, Backspace and Return are left out
        // here.
        if (e.KeyChar > ' ') {
            
            IBlindMemorySpeech bms = BlindMemorySpeechFactory.Create();
            bms.SpeakBegin();
            bms.SpeakPosLetter(e.KeyChar);
        }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        IBlindMemorySpeech bms = BlindMemorySpeechFactory.Create();

        switch (e.KeyCode) {
	        case Keys.Back:
	            bms.SpeakBegin();
	            bms.SpeakBack();
	            break;
	        case Keys.Return:
	            if (this.Text != "") {
	                bms.SpeakBegin();
	                bms.SpeakEnter();
	                // SpeakWait blocks until the confirmation has played, so event handlers run
	                // after it.
	                bms.SpeakWait();
	                OnBlindMemoryEnterEventHandler(new EventArgs());
	            }
	            break;
	        case Keys.F2:
	            bms.SpeakBegin();
	            bms.SpeakPosString(this.Text);
	            break;
	        case Keys.Left:
	            bms.SpeakBegin();
	            bms.SpeakLeft();
	            break;
	        case Keys.Right:
	            bms.SpeakBegin();
	            bms.SpeakRight();
	            break;
	        case Keys.Up:
	            break;
        }
    }
    
    protected virtual void OnBlindMemoryEnterEventHandler(EventArgs e)
    {
    	// Invoked without a null check, so a handler must be attached before Return is pressed on
    	// non-empty text.
    	BlindMemoryEnterEvent(this, e);
    }
}
