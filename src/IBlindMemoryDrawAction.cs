/// <summary>
/// Declares callbacks for each pick result and for speaking the current card and position or a
/// memory card reference.
/// </summary>
public interface IBlindMemoryDrawAction  
{
    void ActionBegin();

    void ActionEnd();

    void ActionInvalidPos();

    void ActionAlreadyDone();

    void ActionMustNotBeTheSame();

    void ActionMatching();

    void ActionNotMatching();

    void ActionCompleted();

    void ActionSpeakCurrent(int cardNo, string strPos);

    void ActionSpeakMemoryCard(string strRef);
}
