namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    /// <summary>
    /// Buff ID of a local player. NullBuff is the default and means no active buff.
    /// </summary>
    public enum BuffID
    {
        NullBuff,
        Power,
        Giant,
        Frozen,
        Reverse,
        Fan,
    }
}
