/*
 * A silent speech implementation in which every phrase method does nothing and only wave-type
 * memory card references are played, directly and without a queue or volume change.
 */
using System;
using System.Media;

public class BlindMemorySpeechDummy : IBlindMemorySpeech
{
    public void SpeakClose()
    {
    }

    public void SpeakBegin()
    {
    }
    
    public void SpeakWait()
    {
    }

    public void SpeakEnter()
    {
    }

    public void SpeakAlreadyDone()
    {
    }

    public void SpeakCardOK()
    {
    }

    public void SpeakMatching()
    {
    }

    public void SpeakNonMatching()
    {
    }

    public void SpeakCompleted()
    {
    }

    public void SpeakMustNotBeTheSame()
    {
    }

    public void SpeakInvalidPos()
    {
    }

    public void SpeakAppStart()
    {
    }

    public void SpeakAppEnd()
    {
    }

    public void SpeakButtons()
    {
    }

    public void SpeakText()
    {
    }

    public void SpeakLeft()
    {
    }

    public void SpeakRight()
    {
    }
    
    public void SpeakBack()
    {
    }

    public void SpeakNewGame(int rows, int cols)
    {
    }

    public void SpeakMemoryCard(String strRef)
    {
        // The reference is split at its first colon, so "wave:C:\a.wav" gives type "wave" and file
        // "C:\a.wav"; with no colon IndexOf gives -1 and Substring throws.
        int pos = strRef.IndexOf(":");
        string srcType = strRef.Substring(0, pos);
        string filename = strRef.Substring(pos + 1);
     
        if (srcType == "wave")
        {
            SoundPlayer player = new SoundPlayer(filename);
            // Play returns without waiting for the sound to end.
            player.Play();
        }
    }

    public void SpeakPosLetter(char posCh)
    {
    }
    
    public void SpeakPosString(string posStr)
    {
    }
    
    public void SpeakCardNoAndPosString(int cardNo, string posStr)
    {
    }    
}
