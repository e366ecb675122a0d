/*
 * A button that moves focus to up to four neighbouring controls with the arrow keys and announces
 * by speech the current card number and its own position whenever it gains focus. Neighbours are
 * set after construction, and an unset one makes its arrow do nothing. The shared engine supplies
 * the card number and whether this position may still be chosen.
 */
using System;
using System.Windows.Forms;

public class BlindMemoryButton : Button
{
    private Control controlLeft;
    private Control controlRight;
    private Control controlUp;
    private Control controlDown;
    private BlindMemoryEngine engine;

    public BlindMemoryButton(BlindMemoryEngine engine)
    {
        this.engine = engine;
    }
    
    public void setControlLeft(Control controlLeft)
    {
        this.controlLeft = controlLeft;
    }

    public void setControlRight(Control controlRight)
    {
        this.controlRight = controlRight;
    }

    public void setControlUp(Control controlUp)
    {
        this.controlUp = controlUp;
    }

    public void setControlDown(Control controlDown)
    {
        this.controlDown = controlDown;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Only key-down messages, plain and system, are handled; an arrow with a modifier gives a
        // different keyData and goes to the base class.
        if ((msg.Msg == 0x100) || (msg.Msg == 0x104)) {

            switch (keyData) {
            case Keys.Left:
                if (controlLeft != null)
                {
                    controlLeft.Focus();
                }
                // The key is consumed even with no neighbour set, so the base class never handles
                // plain arrows.
                return true;
            case Keys.Right:
                if (controlRight != null)
                {
                    controlRight.Focus();
                }
                return true;
            case Keys.Up:
                if (controlUp != null)
                {
                    controlUp.Focus();
                }
                return true;
            case Keys.Down:
                if (controlDown != null)
                {
                    controlDown.Focus();
                }
                return true;
            }
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        Speak();
    }

    public void Speak() 
    {
        IBlindMemorySpeech bms = BlindMemorySpeechFactory.Create();

        // SpeakBegin starts a new announcement before its parts are queued.
        bms.SpeakBegin();
        // The button Name is the position string.
        bms.SpeakCardNoAndPosString(engine.getCardNo(), this.Name);

        if (engine.canBeChosen(this.Name))
        {
            bms.SpeakCardOK();
        } else
        {
            bms.SpeakAlreadyDone();
        }
    }
}
