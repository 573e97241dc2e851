/// <summary>
/// Pairs one item color with one shape as a single value.
/// </summary>
public struct EColorShapePair
{
    public EItemColor color;
    public EShape shape;
}
