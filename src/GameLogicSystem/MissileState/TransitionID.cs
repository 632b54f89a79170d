namespace Assets.Game.Scripts.GameLogicSystem.MissileState
{
    /// <summary>
    /// 导弹状态转换ID: the events that move a missile from one state to another.
    /// </summary>
    public enum TransitionID
    {
        ReadyComplete,
    }
}
