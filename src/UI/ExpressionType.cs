namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// 表情类型. The value is the first digit of the bubble's sprite names ("0-x", "1-x", "2-x").
    /// </summary>
    public enum ExpressionType
    {
        Bored,
        Angry,
        Panic,
    }
}
