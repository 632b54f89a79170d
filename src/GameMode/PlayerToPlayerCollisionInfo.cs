using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// One collision between two players in one frame: each side's Collision as that side saw it.
    /// BaseGameMode keeps one entry per pair and merges the second report into it.
    /// </summary>
    public class PlayerToPlayerCollisionInfo
    {
        public Player playerA;
        public Player playerB;
        public Collision collisionA;
        public Collision collisionB;

        /// <summary>
        /// Whether this entry is for the pair a and b, in either order.
        /// </summary>
        public bool ContainsPlayers(Player a, Player b)
        {
            return (playerA == a && playerB == b) || (playerA == b && playerB == a);
        }

        /// <summary>
        /// Records the collision as the given player saw it: player B's report fills collisionB.
        /// </summary>
        public void MergePlayerCollisionInfo(Player player, Collision collision)
        {
            if (player == playerA)
            {
                collisionA = collision;
            }
            else
            {
                collisionB = collision;
            }
        }
    }
}
