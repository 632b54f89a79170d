/*
 * Runs the shop with gold and car tabs. Item views call Buy with a product id, and the billing
 * result is granted to local data. A car is granted if a shop car sells that id, otherwise gold
 * from the goldpacks resource. Each grant saves, refreshes the items and raises onProcessPurchase
 * for other open screens.
 */
using System;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Model;
using UnityEngine;
using ELROREL.Core;
using ELROREL.Sdk;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UIShop")]
	public class UIShop : UIBase
	{
		public UILabel lab_Title;
		public GameObject but_Close;
		public GameObject but_SelectGoldUI;
		public GameObject but_SelectCarUI;
		public GameObject but_RestorePurchase;
		public UIButton uibutton_SelectGoldUI;
		public UIButton uibutton_SelectCarUI;
		public UILabel lab_SelectGoldUI;
		public UILabel lab_SelectCarUI;
		public UILabel lab_RestorePurchase;
		public GameObject arrow_Gold;
		public GameObject arrow_Car;
		public GameObject panel_Gold;
		public GameObject panel_Car;
		public UIShopGold[] ui_ShopGolds;
		public UIShopCar[] ui_ShopCars;
		/// <summary>
		/// Raised after a purchase or restore is granted and saved, so open screens refresh.
		/// </summary>
		public static event Action onProcessPurchase;

		public override void Init()
		{
			UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
			UIEventListener.Get(but_SelectGoldUI).onPress += onSelectGoldUIButtonPressHandler;
			UIEventListener.Get(but_SelectCarUI).onPress += onSelectCarUIButtonPressHandler;
			UIEventListener.Get(but_RestorePurchase).onPress += onRestorePurchaseButtonPressHandler;
		}

		public override void Reset()
		{
			lab_Title.text = LanguageHelper.Instance.GetString("SHOP");
			lab_SelectGoldUI.text = LanguageHelper.Instance.GetString("GOLD");
			lab_SelectCarUI.text = LanguageHelper.Instance.GetString("VEHICLE");
			lab_RestorePurchase.text = LanguageHelper.Instance.GetString("RESTORE PURCHASE");

			onUpdateHandler();
		}

		public override void Dispose()
		{
			UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
			UIEventListener.Get(but_SelectGoldUI).onPress -= onSelectGoldUIButtonPressHandler;
			UIEventListener.Get(but_SelectCarUI).onPress -= onSelectCarUIButtonPressHandler;
			UIEventListener.Get(but_RestorePurchase).onPress -= onRestorePurchaseButtonPressHandler;
		}

		/// <summary>
		/// Reset runs first so the item views reflect ownership before the requested tab is shown.
		/// </summary>
		public void SwitchUI(UIShopOpenType type)
		{
			Reset();

			switch (type)
			{
				case UIShopOpenType.Gold:
					openGoldUI();
					break;
				case UIShopOpenType.Car:
					openCarUI();
					break;
			}
		}

		/// <summary>
		/// Hands the product to billing; a paid car joins the owned cars, a paid gold pack adds the
		/// gold its product id is worth (Config/Shop/goldpacks); an unpaid answer alerts.
		/// </summary>
		public void Buy(string productID)
		{
			RaldaZoSdkBilling.Purchase(productID, (paid, id) =>
			{
				if (paid)
				{
					// A car is tried first, and only an id that no shop car sells is looked up as
					// a gold pack.
					if (!grantCar(id))
					{
						grantGold(id);
					}
					onPurchaseGranted();
				}
				else
				{
					gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("PURCHASE FAILED"), null);
				}
			});
		}

		/// <summary>
		/// Adds the shop car sold under this product id if not owned; false when no shop car has it.
		/// </summary>
		private bool grantCar(string productID)
		{
			for (int i = 0; i < ui_ShopCars.Length; i ++)
			{
				CarModel carModel = GlobalRes.Instance.GetCarModel(ui_ShopCars[i].id);
				// A match returns true even for a car already owned, so its id is never treated as
				// gold.
				if (carModel != null && carModel.productID == productID)
				{
					if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(carModel.id))
					{
						GameLocalDataHelper.Instance.data.ownedCarIDs.Add(carModel.id);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the gold of the pack, from lines of "productID,gold".
		/// </summary>
		private void grantGold(string productID)
		{
			// Each line must hold a product id, a comma and an integer, for example "p,500" adds
			// 500. Every matching line is added, so a duplicated line pays twice.
			string[] lines = Resources.Load<TextAsset>("Config/Shop/goldpacks").text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; i ++)
			{
				string[] pack = lines[i].Split(',');
				if (pack[0] == productID)
				{
					GameLocalDataHelper.Instance.data.gold += int.Parse(pack[1]);
				}
			}
		}

		/// <summary>
		/// This runs even when the id matched nothing, so the shop still saves, refreshes and
		/// raises the event.
		/// </summary>
		private void onPurchaseGranted()
		{
			GameLocalDataHelper.Instance.Save();
			onUpdateHandler();
			if (onProcessPurchase != null)
			{
				onProcessPurchase();
			}
		}

		private void openGoldUI()
		{
			panel_Gold.SetActive(true);
			panel_Car.SetActive(false);

			// The open tab's button is gray and the other is orange.
			uibutton_SelectGoldUI.normalSprite = "but_gray";
			uibutton_SelectCarUI.normalSprite = "but_orange";

			arrow_Gold.SetActive(true);
			arrow_Car.SetActive(false);
		}

		private void openCarUI()
		{
			panel_Gold.SetActive(false);
			panel_Car.SetActive(true);
			
			uibutton_SelectGoldUI.normalSprite = "but_orange";
			uibutton_SelectCarUI.normalSprite = "but_gray";
			
			arrow_Gold.SetActive(false);
			arrow_Car.SetActive(true);
		}
		
		private void onUpdateHandler()
		{
			for (int i = 0; i < ui_ShopGolds.Length; i ++)
			{
				ui_ShopGolds[i].Reset();
			}
			
			for (int i = 0; i < ui_ShopCars.Length; i ++)
			{
				ui_ShopCars[i].Reset();
			}
		}

		private void onSelectGoldUIButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				SwitchUI(UIShopOpenType.Gold);
			}
		}
		
		private void onSelectCarUIButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				SwitchUI(UIShopOpenType.Car);
			}
		}

		private void onRestorePurchaseButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// Only cars are restored; gold packs are used up when bought.
				RaldaZoSdkBilling.Restore(productIDs =>
				{
					// Ids that match no shop car are ignored here. Gold is never granted on
					// restore.
					for (int i = 0; i < productIDs.Length; i ++)
					{
						grantCar(productIDs[i]);
					}
					onPurchaseGranted();
				});
			}
		}

		private void onCloseButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
			}
		}
	}
}
