/*
 * Opens the shop from the start menu by way of the car selection screen, then presses product
 * buttons. Products count as paid only after RaldaZoSdkBilling.SetPaid. Each test checks the
 * alerts, the owned cars and the gold, and most of them check after reloading saved data.
 */
using System;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using ELROREL.Sdk;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shop purchases through the billing stand-in: unpaid unless the test pays, granted and saved when paid.
    /// </summary>
    [Collection("Engine")]
    public class ShopTests : GameTest, IDisposable
    {

        public ShopTests()
        {
            // Paid marks are cleared here and again in Dispose, so a payment set by one test never
            // carries into the next.
            RaldaZoSdkBilling.Clear();
            StartToMenu();
            Press("but_SelectCar");
            Press("but_Shop");
        }

        /// <summary>
        /// `new` hides the base Dispose, so this is the method that clears billing before the base
        /// cleanup runs.
        /// </summary>
        public new void Dispose()
        {
            RaldaZoSdkBilling.Clear();
            base.Dispose();
        }

        [Fact]
        public void AnUnpaidBuyChangesNothingAndAlerts()
        {
            // The current count is the baseline, so the check does not depend on how many cars are
            // owned from the start.
            int owned = GameLocalDataHelper.Instance.data.ownedCarIDs.Count;
            Press("car2");
            Press("but_SelectGoldUI");
            Press("goldpack1");

            // One failure alert is expected for each unpaid product pressed: car2 and goldpack1.
            Assert.Equal(new[] { LanguageHelper.Instance.GetString("PURCHASE FAILED"), LanguageHelper.Instance.GetString("PURCHASE FAILED") }, _alerts.ToArray());
            Assert.Equal(owned, GameLocalDataHelper.Instance.data.ownedCarIDs.Count);
            Assert.Equal(0, GameLocalDataHelper.Instance.data.gold);
        }

        [Fact]
        public void PaidCarAndGoldAreGrantedSavedAndShownByTheCarScreen()
        {
            // The car screen and its tips are captured before buying so that the refresh can be
            // seen afterwards.
            UISelectCar selectCar = gbb.GetUIManager.OpenUI<UISelectCar>("UISelectCar");
            string tips = selectCar.lab_Tips.text;
            // The paid product id is "car_2", while the button is named "car2".
            RaldaZoSdkBilling.SetPaid("car_2");
            Press("car2");
            Press("but_SelectGoldUI");
            RaldaZoSdkBilling.SetPaid("goldpack2");
            Press("goldpack2");

            Assert.Empty(_alerts);
            // Reloading makes the following checks read what was saved rather than what is only in
            // memory.
            GameLocalDataHelper.Instance.Load();
            Assert.Contains(2, GameLocalDataHelper.Instance.data.ownedCarIDs);
            // goldpack2 adds 1200 to a starting balance of 0.
            Assert.Equal(1200, GameLocalDataHelper.Instance.data.gold);
            Assert.NotEqual(tips, selectCar.lab_Tips.text);
            Assert.Equal("1200", selectCar.lab_Gold.text);

            // A payment is used up by its purchase.
            Press("goldpack2");
            Assert.Equal(1200, GameLocalDataHelper.Instance.data.gold);
        }

        [Fact]
        public void RestoreGrantsBoughtCarsNotOwnedButNoGold()
        {
            // Car 3 and goldpack1 are bought first, so the restore has a record of both.
            RaldaZoSdkBilling.SetPaid("car_3");
            Press("car3");
            RaldaZoSdkBilling.SetPaid("goldpack1");
            Press("but_SelectGoldUI");
            Press("goldpack1");
            // Removing car 3 and saving leaves a bought car that is not owned.
            GameLocalDataHelper.Instance.data.ownedCarIDs.Remove(3);
            GameLocalDataHelper.Instance.Save();

            Press("but_RestorePurchase");

            GameLocalDataHelper.Instance.Load();
            Assert.Contains(3, GameLocalDataHelper.Instance.data.ownedCarIDs);
            // 500 comes from the one goldpack1 purchase, and the restore adds nothing to it.
            Assert.Equal(500, GameLocalDataHelper.Instance.data.gold);
        }
    }
}
