namespace Assets.Game.Scripts.GameLogicSystem.MissileState
{
    /// <summary>
    /// 导弹状态ID: the states of a missile. NullState means the missile is put away in its pool.
    /// </summary>
    public enum StateID
    {
        NullState,
        Ready,
        Fly,
    }
}
