/// <summary>
/// Sorting layers used by name (ToString) when a model is drawn inside the UI.
/// </summary>
public enum GameLayer
{
    UI
}
