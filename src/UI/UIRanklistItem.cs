/*
 * Fills one leaderboard row from strings. The name label always gets the rank and nickname. The
 * tab index decides whether the row shows a value with a unit (tabs 0 to 3) or a rank badge with
 * stars derived from a total star count (tab 4).
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Rank;
using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIRanklistItem")]
    public class UIRanklistItem : UIBase
    {
        public UILabel lab_Nickname;
        public UILabel lab_Value;
        public UISprite spr_Rank;
        public UILabel lab_Rank;
        public UILabel lab_Star;
        public GameObject gam_Value;
        public GameObject gam_Rank;

        public override void Init()
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// A rankIndex outside 0 to 4 only sets the name label and leaves both the value group and
        /// the badge group as they were.
        /// </summary>
        public void Reset(string rank, string nickname, string value, int rankIndex)
        {
            // For rank "3" and nickname "abc" this gives "3.    abc".
            lab_Nickname.text = rank + ".    " + nickname;
            switch (rankIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    gam_Value.SetActive(true);
                    gam_Rank.SetActive(false);
                    // The unit comes from getUnit, so a score of 120 on tab 0 reads as "120", a
                    // space, then the localized "point" text.
                    lab_Value.text = value + " " + getUnit(rankIndex);
                    break;
                case 4:
                    gam_Value.SetActive(false);
                    gam_Rank.SetActive(true);
                    int currentRank = 1;
                    int currentRankCurrentStar = 0;
                    // Here value holds a total star count; if it does not parse, TryParse leaves
                    // 0.
                    int.TryParse(value, out currentRankCurrentStar);
                    // The total is split into a rank level and the stars within that rank, reusing
                    // the star variable for the second output.
                    RankHelper.Instance.CalculateCurrentRankStarByTotalStar(currentRankCurrentStar, out currentRank, out currentRankCurrentStar);
                    Model.RankData rdata = RankHelper.Instance.GetRankData(currentRank);
                    spr_Rank.spriteName = rdata.spriteName;
                    spr_Rank.MakePixelPerfect();
                    // Chinese picks the Chinese rank name; every other language falls back to
                    // English.
                    lab_Rank.text = GameLocalDataHelper.Instance.data.language == LanguageType.CN ? rdata.name_CN : rdata.name_EN;
                    lab_Star.text = currentRankCurrentStar.ToString() + LanguageHelper.Instance.GetString("star");
                    break;
            }            
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Tabs 0 to 2 are scores and tab 3 is a time; anything else, including tab 4, gets an
        /// empty unit.
        /// </summary>
        private string getUnit(int rankIndex)
        {
            switch (rankIndex)
            {
                case 0:
                case 1:
                case 2:
                    return LanguageHelper.Instance.GetString("point");
                case 3:
                    return LanguageHelper.Instance.GetString("sec");
                default:
                    return string.Empty;
            }
        }
    }
}
