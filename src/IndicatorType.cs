/// <summary>
/// Two choices, BOX and ARROW, with default values zero and one.
/// </summary>
public enum IndicatorType
{ 
    BOX,
    ARROW
}
