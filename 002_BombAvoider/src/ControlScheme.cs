/// <summary>
/// An enum with no named members; its variables default to zero.
/// </summary>
public enum ControlScheme
{
}
