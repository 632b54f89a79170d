using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;
using UnityEngine;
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
            GameLocalDataHelper.Instance.data.gold = 1;

            GameLocalDataHelper.Instance.Load();

            Assert.Equal(250, GameLocalDataHelper.Instance.data.gold);
            Assert.Equal(new[] { 1, 3 }, GameLocalDataHelper.Instance.data.ownedCarIDs);
            Assert.Equal(LanguageType.CN, GameLocalDataHelper.Instance.data.language);
        }

        [Fact]
        public void GlobalResFindsModelsByIdAndGivesNullForUnknownIds()
        {
            GlobalRes res = GlobalRes.Instance;

            Assert.Equal(2, res.GetCarModel(2).id);
            Assert.Null(res.GetCarModel(99));
            Assert.False(res.CarModelContains(99));
            Assert.Contains(res.GetRandomCarModel(), res.CarModels);
            Assert.Null(res.GetMapModel(99));
            Assert.True(res.AIModels.Length >= 4);
            foreach (GameModeType type in new[] { GameModeType.EndlessMode, GameModeType.OccupyMode, GameModeType.DestroyMode, GameModeType.CollectionMode, GameModeType.IOMode })
            {
                GameModeModel model = res.GetGameModeModel(type);
                Assert.Equal(type.ToString(), model.modeNameEN);
                Assert.NotNull(res.GetMapModel(model.supportMapIDs[0]).sceneName);
            }
        }

        [Fact]
        public void EveryCarPrefabHoldsWhatTheGameLooksUp()
        {
            foreach (CarModel model in GlobalRes.Instance.CarModels)
            {
                GameObject car = Object.Instantiate(model.prefab);
                Controller controller = car.GetComponent<Controller>();

                Assert.Equal("Player", car.tag);
                Assert.NotNull(controller.myRigidbody);
                Assert.NotNull(car.GetComponent<Collider>());
                Assert.NotNull(controller.itemHangPoint);
                Assert.NotNull(car.transform.Find("triggerpoint").GetComponent<TriggerPoint>());
                Assert.NotNull(car.transform.Find("collision"));
                Assert.NotNull(car.transform.Find("effect"));
            }
        }

        [Fact]
        public void GetStringGivesTheKeyInEnglishAndTheTranslationInChinese()
        {
            Assert.Equal("SHOP", LanguageHelper.Instance.GetString("SHOP"));

            GameLocalDataHelper.Instance.data.language = LanguageType.CN;

            Assert.Equal("商店", LanguageHelper.Instance.GetString("SHOP"));
            Assert.Equal("no such key", LanguageHelper.Instance.GetString("no such key"));
        }
    }
}
