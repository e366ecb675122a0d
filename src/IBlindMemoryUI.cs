/// <summary>
/// Declares two calls for updating and repainting the game's buttons.
/// </summary>
public interface IBlindMemoryUI  
{
    void updateButtons();

    void repaintButtons();
}
