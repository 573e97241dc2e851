/// <summary>
/// Names input buttons; Jump, numbered zero, is the only value.
/// </summary>
public enum EButton
{
    Jump = 0,
}
