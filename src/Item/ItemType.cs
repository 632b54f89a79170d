namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// 道具类型: what a power-up box gives, in the order ItemManager.GetItem rolls them.
    /// </summary>
    public enum ItemType
    {
        Power,
        Frozen,
        Giant,
        Reverse,
        Fan,
    }
}
