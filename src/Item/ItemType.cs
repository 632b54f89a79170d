namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// 道具类型: named by BaseGameMode's using alias only; ItemManager.GetItem rolls the five
    /// power-up effects by number, so no value is named here.
    /// </summary>
    public enum ItemType
    {
    }
}
