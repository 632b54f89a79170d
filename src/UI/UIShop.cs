using Assets.Game.Scripts.Data;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
	/// <summary>
	/// Shop with gold and car tabs; every tab switch first refreshes all items.
	/// </summary>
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

		public void SwitchUI(UIShopOpenType type)
		{
			// Reset runs before the tab is picked so item states follow current ownership.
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

		public void Buy(string productID)
		{
		}

		private void openGoldUI()
		{
			panel_Gold.SetActive(true);
			panel_Car.SetActive(false);

			// The selected tab uses the gray sprite and the other the orange one.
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
		
		/// <summary>
		/// Refreshes every gold and car item so buttons reflect owned cars.
		/// </summary>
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
