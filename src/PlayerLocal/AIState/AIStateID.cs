namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// AI状态ID: the behaviours of a computer player.
    /// </summary>
    public enum AIStateID
    {
        Standby,
        SeekOpponent,
        SeekItem,
        CrashOpponent,
        Flee,
    }
}
