namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 游戏流程: the stages a game mode passes through.
    /// </summary>
    public enum GameFlow
    {
        InitGame,
        RunGame,
        EndGame,
    }
}
