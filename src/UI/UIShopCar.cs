/*
 * Shows one car for sale in the shop under its car id. Reset disables the button and shows the
 * owned marker once that id is in the owned cars. A press on a car that is not owned passes the
 * car's product id to the shop's Buy. shop and id must be set.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Model;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UIShopCar")]
	public class UIShopCar : UIBase
	{
		public UIShop shop;
		public int id;
		public UILabel lab_Title;
		public UILabel lab_Price;
		public UILabel lab_Get;
		public GameObject gam_Get;
		public UIButton myUIButton;

		public override void Init()
		{
			UIEventListener.Get(myGameObject).onPress += onPressHandler;
		}
		
		public override void Reset()
		{
			lab_Get.text = LanguageHelper.Instance.GetString("GET");
			
			// The button stays enabled only while the car is not owned. gam_Get mirrors that
			// state.
			myUIButton.isEnabled = !GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(id);
			
			gam_Get.SetActive(!myUIButton.isEnabled);
		}

		public override void Dispose()
		{
			UIEventListener.Get(myGameObject).onPress -= onPressHandler;
		}
		
		private void onPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				if (GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(id))
				{
					gbb.GetUIManager.Alert().Show("You already have this car", null);
				}
				else
				{
					// When there is no model for this id, a press does nothing.
					CarModel carModel = GlobalRes.Instance.GetCarModel(id);
					
					if (carModel != null)
					{
						shop.Buy(carModel.productID);
					}
				}
			}
		}
	}
}
