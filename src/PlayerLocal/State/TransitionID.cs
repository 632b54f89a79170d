namespace Assets.Game.Scripts.PlayerLocal.State
{
    /// <summary>
    /// 玩家状态转换ID: the events that move a local player from one state to another.
    /// </summary>
    public enum TransitionID
    {
        OutTheBoundary,
        Frozen,
        Thaw,
        MovingOnTheGround,
        MovingInTheAir,
        SleepingOnTheGround,
        SleepingInTheAir,
    }
}
