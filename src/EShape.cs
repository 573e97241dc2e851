/// <summary>
/// Lists item shapes; Count equals the seven shapes above it.
/// </summary>
public enum EShape
{
    Box = 0,
    Bomb,
    Barrel,
    Beam,
    Crate,
    Tire,
    Dynamite,
    Count
}
