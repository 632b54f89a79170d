/*
 * These tests run against the game's data singletons straight after the GameTest constructor has
 * reset the game's statics and pointed PlayerPrefs at a new folder. So each test sees the values
 * of a first run and can change them freely without affecting the others.
 */
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's data: local data, the global resources and the language table.
    /// </summary>
    [Collection("Engine")]
    public class DataTests : GameTest
    {
        [Fact]
        public void FreshStartOwnsAndSelectsOneCarWithSoundOnInEnglish()
        {
            // No Load or Save is called first, so these are the values the game holds at a fresh
            // start.
            GameLocalData data = GameLocalDataHelper.Instance.data;

            Assert.Equal(new[] { GameLocalDataHelper.FIRST_CAR_ID }, data.ownedCarIDs);
            Assert.Equal(GameLocalDataHelper.FIRST_CAR_ID, data.selectCarID);
            Assert.True(GlobalRes.Instance.CarModelContains(data.selectCarID));
            Assert.True(data.isEnableListener);
            Assert.Equal(LanguageType.EN, data.language);
            Assert.Equal(0, data.gold);
        }

        [Fact]
        public void SaveKeepsTheDataAndLoadDropsUnsavedChanges()
        {
            GameLocalDataHelper.Instance.data.gold = 250;
            GameLocalDataHelper.Instance.data.ownedCarIDs.Add(3);
            GameLocalDataHelper.Instance.data.language = LanguageType.CN;
            GameLocalDataHelper.Instance.Save();
            // Gold is changed again after Save, so the Load below must give back 250 to show it
            // reads the saved copy and not the live object.
            GameLocalDataHelper.Instance.data.gold = 1;

            GameLocalDataHelper.Instance.Load();

            Assert.Equal(250, GameLocalDataHelper.Instance.data.gold);
            // With the first test, this also pins the first car's id to 1.
            Assert.Equal(new[] { 1, 3 }, GameLocalDataHelper.Instance.data.ownedCarIDs);
            Assert.Equal(LanguageType.CN, GameLocalDataHelper.Instance.data.language);
        }

        [Fact]
        public void AnUnknownSelectedCarFallsBackToAnOwnedOne()
        {
            GameLocalDataHelper.Instance.data.selectCarID = 99;

            // Id 99 has no car model, so GetSelectCarID is expected to fall back to the one car
            // owned at a fresh start.
            Assert.Null(GlobalRes.Instance.GetCarModel(99));
            Assert.Equal(GameLocalDataHelper.FIRST_CAR_ID, BaseGameMode.GetSelectCarID());
        }

        [Fact]
        public void GetStringGivesTheKeyInEnglishAndTheTranslationInChinese()
        {
            // In English the key itself comes back.
            Assert.Equal("SHOP", LanguageHelper.Instance.GetString("SHOP"));

            GameLocalDataHelper.Instance.data.language = LanguageType.CN;

            // Changing the language in the data switches the answer without any reload.
            Assert.Equal("商店", LanguageHelper.Instance.GetString("SHOP"));
            // An unknown key comes back unchanged.
            Assert.Equal("no such key", LanguageHelper.Instance.GetString("no such key"));
        }
    }
}
