namespace Assets.Game.Scripts.PlayerLocal.State
{
    /// <summary>
    /// 玩家状态ID: the states of a local player's state machine. NullState means no state is set.
    /// </summary>
    public enum StateID
    {
        NullState,
        Global,
        Idle,
        Movement,
        Overturn,
        Air,
        Frozen,
        Death,
    }
}
