namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 游戏模式类型. The order is fixed: the mode list of UIClassicMode casts its index 0 to 5 to
    /// this type.
    /// </summary>
    public enum GameModeType
    {
        Random,
        EndlessMode,
        OccupyMode,
        DestroyMode,
        CollectionMode,
        IOMode,
    }
}
