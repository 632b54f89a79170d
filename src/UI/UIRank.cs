/*
 * Fills a rank panel from the current rank data: icon sprite, localized name, a random player
 * count for the rank's bracket, and the star count. All values are recomputed on each `Reset`.
 */
using UnityEngine;
using Assets.Game.Scripts.Rank;
using Assets.Game.Scripts.Data;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIRank")]
    public class UIRank : UIBase
    {
        public UISprite spr_Icon;
        public UILabel lab_Name;
        public UILabel lab_Description;
        public UILabel lab_Star;

        public override void Init()
        {
        }

        public override void Reset()
        {
            Model.RankData data = RankHelper.Instance.GetCurrentRankData();
            spr_Icon.spriteName = data.spriteName;
            spr_Icon.MakePixelPerfect();
            // Uses the Chinese name only when the saved language is CN, and the English name for
            // every other language.
            lab_Name.text = GameLocalDataHelper.Instance.data.language == LanguageType.CN ? data.name_CN : data.name_EN;
            // The player count is drawn at random between the rank's minimum and maximum, so it
            // changes on every `Reset`.
            lab_Description.text = LanguageHelper.Instance.GetString("Current paragraph:") + UnityEngine.Random.Range(data.minRankPlayerNumber, data.maxRankPlayerNumber) + LanguageHelper.Instance.GetString("person");
            lab_Star.text = "" + RankHelper.Instance.star + LanguageHelper.Instance.GetString("star");
        }

        public override void Dispose()
        {
        }
    }
}
