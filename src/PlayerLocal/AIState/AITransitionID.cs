namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// AI状态转换ID: the events that move a computer player between behaviours.
    /// </summary>
    public enum AITransitionID
    {
        DiscoveryOpponent,
        DiscoveryItem,
        NoOpponent,
        NoItem,
        Fear,
        CanCrash,
        NeedReset,
        FollowPathComplete,
    }
}
