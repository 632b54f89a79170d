/*
 * Drives the shared RankHelper through CalculateRank, where a value of 1 plays a won game and -1 a
 * lost one. Each test checks the (rank, star) pair after each run of games, and the first test
 * also checks it after re-initialising.
 */
using Assets.Game.Scripts.Rank;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The IO mode's star rank from the RankModel asset (ranks 1 to 5 needing 3, 3, 4, 5 stars; safe rank 2).
    /// </summary>
    [Collection("Engine")]
    public class RankTests : GameTest
    {
        private readonly RankHelper _rank;

        public RankTests()
        {
            _rank = RankHelper.Instance;
        }

        /// <summary>
        /// Calls CalculateRank `times` times with the same value, so a run of wins or losses is a
        /// single call.
        /// </summary>
        private void play(int times, int value)
        {
            for (int i = 0; i < times; i++)
            {
                _rank.CalculateRank(value);
            }
        }

        [Fact]
        public void WinsPromoteWhenTheStarsAreFullAndAreSaved()
        {
            Assert.Equal((1, 0), (_rank.rank, _rank.star));
            play(2, 1);
            Assert.Equal((1, 2), (_rank.rank, _rank.star));
            play(1, 1);
            // Rank 1 holds 3 stars, so the third win promotes to rank 2 with 0 stars instead of
            // giving a third star.
            Assert.Equal((2, 0), (_rank.rank, _rank.star));
            play(4, 1);
            // Three of the four wins fill rank 2's 3 stars and promote; the fourth is rank 3's
            // first star.
            Assert.Equal((3, 1), (_rank.rank, _rank.star));
            _rank.Init();
            // The pair is unchanged after Init, which shows that the rank and stars are stored and
            // not only held in memory.
            Assert.Equal((3, 1), (_rank.rank, _rank.star));
            Assert.Equal("Gold", _rank.GetCurrentRankData().name_EN);
        }

        [Fact]
        public void LossesDemoteButNotAtOrBelowTheSafeRank()
        {
            play(6, 1);
            Assert.Equal((3, 0), (_rank.rank, _rank.star));
            play(1, -1);
            // A loss with no stars at rank 3 drops to rank 2 with 2 stars, one short of its 3.
            Assert.Equal((2, 2), (_rank.rank, _rank.star));
            play(5, -1);
            // At rank 2, losses take stars down to 0 but never the rank itself.
            Assert.Equal((2, 0), (_rank.rank, _rank.star));
            play(1, 1);
            play(1, -1);
            // A win followed by a loss brings rank 2 back to 0 stars and does not demote.
            Assert.Equal((2, 0), (_rank.rank, _rank.star));
        }
    }
}
