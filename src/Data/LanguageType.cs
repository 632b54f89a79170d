namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 语言类型: the values of GameLocalData.language, stored as an int.
    /// </summary>
    public static class LanguageType
    {
        public const int EN = 1;
        public const int CN = 2;
    }
}
