/// <summary>
/// Menu-wide input flag, read by PlayerInput and JumpMenuSystem. AllowPlayerInput is true unless
/// a menu holds the input.
/// </summary>
public static class MenuSystem
{
    public static bool AllowPlayerInput = true;
}
