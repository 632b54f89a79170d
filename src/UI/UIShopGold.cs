/*
 * Shows one gold pack in the shop. On release it passes productID to the shop's Buy, which looks
 * up the gold amount from the goldpacks resource. shop and productID must be set.
 */
using Assets.Game.Scripts.Data;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UIShopGold")]
	public class UIShopGold : UIBase
	{
		public UIShop shop;
		public string productID;
		public UILabel lab_Title;
		public UILabel lab_Price;

		public override void Init()
		{
			UIEventListener.Get(myGameObject).onPress += onPressHandler;
		}
		
		public override void Reset()
		{
		}

		public override void Dispose()
		{
			UIEventListener.Get(myGameObject).onPress -= onPressHandler;
		}
		
		private void onPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				shop.Buy(productID);
			}
		}
	}
}
