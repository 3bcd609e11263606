/// <summary>
/// Moves chosen per note tone: zero Jump, positive DoubleJump, negative Hold.
/// </summary>
public enum CommandAction
{
    Jump,
    DoubleJump,
    Hold
}
