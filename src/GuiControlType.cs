/// <summary>
/// Editor control kinds: label, check box, input field or popup list.
/// </summary>
public enum GuiControlType
{
    None = 0,
    Label = 1,
    CheckBox = 2,
    InputField = 3,
    PopupList = 4
}
