/*
 * The speech contract used by the buttons and text box through a factory: callers start an
 * announcement with SpeakBegin, queue phrases with the other methods, and may call SpeakWait to
 * block until they have played.
 */
using System;

public interface IBlindMemorySpeech
{
    void SpeakClose();

    void SpeakBegin();
    
    void SpeakWait();
    
    void SpeakPosLetter(char posCh);
    
    void SpeakPosString(string posStr);
    
    void SpeakEnter();
    
    void SpeakCardNoAndPosString(int cardNo, string posStr);
    
    void SpeakAlreadyDone();
    
    void SpeakCardOK();
    
    void SpeakMatching();
    
    void SpeakNonMatching();
    
    void SpeakCompleted();
    
    void SpeakMustNotBeTheSame();
    
    void SpeakInvalidPos();
    
    void SpeakAppStart();
    
    void SpeakAppEnd();
    
    void SpeakButtons();
    
    void SpeakText();

    void SpeakNewGame(int rows, int cols);

    void SpeakLeft();

    void SpeakRight();
    
    void SpeakBack();

    void SpeakMemoryCard(String strRef);
}
