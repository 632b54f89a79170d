namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 礼包码结果: the server's status ("0" done, "1" unknown, "5" expired, "6" used by this user,
    /// "7" used up, "9" network error) and the reward data such as "[gold:100][car:3]".
    /// </summary>
    public class GiftCodeData
    {
        public string status;
        public string data;

        public GiftCodeData(string status, string data)
        {
            this.status = status;
            this.data = data;
        }
    }
}
