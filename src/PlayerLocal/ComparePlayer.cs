/*
 * Comparison for sorting players by score, highest first: a score of 10 against 5 gives -1, so the
 * player with 10 comes first.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal
{
    public class ComparePlayer
    {
        public static int CompareScoreDesc(Player a, Player b)
        {
            if (a.score > b.score)
            {
                return -1;
            }
            else if (a.score < b.score)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
