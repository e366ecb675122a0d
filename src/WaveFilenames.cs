/// <summary>
/// Names of the speech phrase files, which BlindMemorySpeechWave prefixes with the speech folder
/// before queuing. The six new game names cover the board sizes SpeakNewGame recognises, EMPTY is
/// spoken for an empty position string and CARD1 for any card number other than 2, while letter
/// files are not listed here but built as "letter-" plus the character plus ".wav".
/// </summary>
public class WaveFilenames
{
    public const string WAVE_ENTER = "enter.wav";
    public const string WAVE_ALREADYDONE = "alreadydone.wav";
    public const string WAVE_CARDOK = "cardok.wav";
    public const string WAVE_MATCHING = "matching.wav";
    public const string WAVE_NONMATCHING = "nonmatching.wav";
    public const string WAVE_COMPLETED = "completed.wav";
    public const string WAVE_MUSTNOTBETHESAME = "mustnotbethesame.wav";
    public const string WAVE_INVALIDPOS = "invalidpos.wav";
    public const string WAVE_EMPTY = "empty.wav";
    public const string WAVE_CARD1 = "card1.wav";
    public const string WAVE_CARD2 = "card2.wav";
    public const string WAVE_APPSTART = "appstart.wav";
    public const string WAVE_APPEND = "append.wav";
    public const string WAVE_BUTTONS = "buttons.wav";
    public const string WAVE_TEXT = "text.wav";
    public const string WAVE_LEFT = "left.wav";
    public const string WAVE_RIGHT = "right.wav";
    public const string WAVE_BACK = "back.wav";
    public const string WAVE_NEWGAME2X3 = "newgame2x3.wav";
    public const string WAVE_NEWGAME2X4 = "newgame2x4.wav";
    public const string WAVE_NEWGAME2X5 = "newgame2x5.wav";
    public const string WAVE_NEWGAME3X4 = "newgame3x4.wav";
    public const string WAVE_NEWGAME4X4 = "newgame4x4.wav";
    public const string WAVE_NEWGAME4X5 = "newgame4x5.wav";
}
