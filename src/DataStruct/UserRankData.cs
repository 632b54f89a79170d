namespace Assets.Game.Scripts.DataStruct
{
    /// <summary>
    /// 排行榜条目: a nickname and its value (a score, a time, a star total, or the player's own
    /// rank).
    /// </summary>
    public class UserRankData
    {
        public string nickname;
        public string value;

        public UserRankData(string nickname, string value)
        {
            this.nickname = nickname;
            this.value = value;
        }
    }
}
