namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// 路径循环模式: Loop goes back to the first point after the last, PingPong turns back.
    /// </summary>
    public enum LoopMode
    {
        Loop,
        PingPong,
    }
}
