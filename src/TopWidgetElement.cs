/// <summary>
/// PanelsView passes this to the top bar's Show to choose between Main and Other.
/// </summary>
public enum TopWidgetElement
{
    Main,
    Other
}
