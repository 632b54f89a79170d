namespace Assets.Game.Scripts
{
    /// <summary>
    /// 控制模式: how the person player steers, with arrow buttons or with the joystick. Shared by
    /// the local and the online input.
    /// </summary>
    public enum ControlMode
    {
        Button,
        Joystick,
    }
}
