/// <summary>
/// Lists item colors; Count equals the number of real colors, four.
/// </summary>
public enum EItemColor
{
    Red = 0,
    Green,
    Blue,
    Gray,
    Count,
}
