/*
 * Runs the car selection screen over a 3D scroll view that is rebuilt on every Reset. The scroll
 * view reports each scrolled-to car and whether it is unlocked. The screen then updates the name,
 * star level, debris price and the Select or Exchange button. Choosing a car, exchanging debris
 * for one, opening the car box, the shop or closing all act on saved local data. A purchase event
 * from UIShop re-runs Reset so the counts refresh.
 */
using System;
using Assets.Game.Scripts.Constant;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Model;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UISelectCar")]
	public class UISelectCar : UIBase
	{
		public GameObject prefab_ScrollView3D;
		private ScrollView3D _scrollView3D;
		public UILabel lab_Gold;
		public UILabel lab_Debris;
		public UILabel lab_CarName;
		public UILabel lab_Tips;
		public UILabel lab_Select;
		public UILabel lab_Exchange;
		public GameObject but_Close;
		public GameObject but_CarBox;
		public GameObject but_Select;
		public GameObject but_Exchange;
		public GameObject but_Shop;
		public GameObject spr_Lock;
		public GameObject eff_CarBox;
		public GameObject[] go_StarLevels;
		public GameObject guid_Arrow;
		private int _currentSelectCarID;
		
		public override void Init()
		{
			UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
			UIEventListener.Get(but_CarBox).onPress += onCarBoxButtonPressHandler;
			UIEventListener.Get(but_Select).onPress += onSelectButtonPressHandler;
			UIEventListener.Get(but_Exchange).onPress += onExchangeButtonPressHandler;
			UIEventListener.Get(but_Shop).onPress += onShopButtonPressHandler;
			UIShop.onProcessPurchase += onProcessPurchaseHandler;
		}
		
		public override void Reset()
		{
			_currentSelectCarID = GameLocalDataHelper.Instance.data.selectCarID;
			
			lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
			lab_Debris.text = GameLocalDataHelper.Instance.data.debris.ToString();
			lab_Select.text = LanguageHelper.Instance.GetString("SELECT");
			
			// The car box effect shows only while gold is at least 300.
			eff_CarBox.SetActive(GameLocalDataHelper.Instance.data.gold >= 300);
			
			// Each Reset drops the old scroll view and builds a fresh one, then applies the saved
			// car as unlocked so the labels are right before any scrolling.
			destroyScrollView3D();
			
			_scrollView3D = Instantiate(prefab_ScrollView3D).GetComponent<ScrollView3D>();
			_scrollView3D.Reset(_currentSelectCarID);
			_scrollView3D.onChangeSelectIdHandler += onChangeSelectHandler;
			
			onChangeSelectHandler(_currentSelectCarID, true);
			
			// Shows owned cars over one fewer than the scroll view's entry count.
			lab_Tips.text = GameLocalDataHelper.Instance.data.ownedCarIDs.Count + "/" + (_scrollView3D.Count() - 1);
			
			// The guide arrow shows only when the saved guid value equals 3.
			guid_Arrow.SetActive(GameLocalDataHelper.Instance.data.guid == 3);
		}
		
		public override void Dispose()
		{
			UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
			UIEventListener.Get(but_CarBox).onPress -= onCarBoxButtonPressHandler;
			UIEventListener.Get(but_Select).onPress -= onSelectButtonPressHandler;
			UIEventListener.Get(but_Exchange).onPress -= onExchangeButtonPressHandler;
			UIEventListener.Get(but_Shop).onPress -= onShopButtonPressHandler;
			UIShop.onProcessPurchase -= onProcessPurchaseHandler;
			
			destroyScrollView3D();
		}
		
		private void destroyScrollView3D()
		{
			if (_scrollView3D != null)
			{
				Destroy(_scrollView3D.myGameObject);
			}
		}
		
		/// <summary>
		/// starLevel is 1-based: level 3 activates index 2 only, while level 0 or one above the
		/// array length activates none.
		/// </summary>
		private void setShowStarLevel(int starLevel)
		{
			starLevel--;
			
			for (int i = 0; i < go_StarLevels.Length; i ++)
			{
				go_StarLevels[i].SetActive(starLevel == i);
			}
		}
		
		/// <summary>
		/// Without a car model the entry shows RANDOM, a price of 999 and no stars. Locked entries
		/// get a gray name, the lock icon and the Exchange button instead of Select.
		/// </summary>
		private void onChangeSelectHandler(int selectCarID, bool isUnLock)
		{
			if (selectCarID != _currentSelectCarID)
			{
				_currentSelectCarID = selectCarID;
			}
			
			CarModel carModel = GlobalRes.Instance.GetCarModel(selectCarID);
			
			if (carModel != null)
			{
				lab_CarName.text = LanguageHelper.Instance.GetString(carModel.name_EN);
				lab_Exchange.text = carModel.debris.ToString();
				
				setShowStarLevel(carModel.starLevel);
			}
			else
			{
				lab_CarName.text = LanguageHelper.Instance.GetString("RANDOM");
				lab_Exchange.text = "999";
				
				setShowStarLevel(0);
			}
			
			lab_CarName.color = isUnLock ? Color.white : Color.gray;
			
			but_Select.SetActive(isUnLock);
			but_Exchange.SetActive(!isUnLock);
			spr_Lock.SetActive(!isUnLock);
		}
		
		/// <summary>
		/// UIShop raises this through its static event, so Dispose must unsubscribe or a closed
		/// screen would keep calling Reset.
		/// </summary>
		private void onProcessPurchaseHandler()
		{
			//刷新UI
			Reset();
		}
		
		private void onCloseButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				
				gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset();
			}
		}
		
		private void onCarBoxButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				
				// The car box's callback reopens and resets a selection screen once that screen
				// finishes.
				gbb.GetUIManager.OpenUI("UICarBox").GetComponent<UICarBox>().Reset(delegate {
					
					gbb.GetUIManager.OpenUI("UISelectCar").GetComponent<UISelectCar>().Reset();
					
				});
			}
		}
		
		private void onSelectButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				
				// Picking the car already saved just returns to UIStart. A different car is saved
				// first and the scene is reloaded with LoadSceneBySelect(false).
				if (_currentSelectCarID == GameLocalDataHelper.Instance.data.selectCarID)
				{
					//关闭当前UI，打开UIStart
					gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset();
				}
				else
				{
					GameLocalDataHelper.Instance.data.selectCarID = _currentSelectCarID;
					GameLocalDataHelper.Instance.Save();
					
					BaseGameMode.LoadSceneBySelect(false);
				}
			}
		}
		
		private void onExchangeButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// The checks run in order: the model exists, the car is not owned, and there is
				// enough debris. Only then is the price deducted, so 40 debris and a 30-debris car
				// leave 10.
				CarModel carModel = GlobalRes.Instance.GetCarModel(_currentSelectCarID);
				
				if (carModel == null)
				{
					gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NOT EXIST"), null);
					return;
				}
				
				if (GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(carModel.id))
				{
					gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("You already have this car"), null);
					return;
				}
				
				if (GameLocalDataHelper.Instance.data.debris < carModel.debris)
				{
					gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NOT ENOUGH DEBRIS"), null);
					return;
				}
				
				GameLocalDataHelper.Instance.data.debris -= carModel.debris;
				GameLocalDataHelper.Instance.data.ownedCarIDs.Add(carModel.id);
				GameLocalDataHelper.Instance.Save();
				
				// Reset rebuilds the scroll view, so the new car appears unlocked before UIGetCar
				// opens over it.
				Reset();
				
				gbb.GetUIManager.OpenUI<UIGetCar>("UIGetCar").Show(carModel);
			}
		}
		
		private void onShopButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// The shop opens on its car tab on top of this screen, which stays open.
				gbb.GetUIManager.OpenUI<UIShop>("UIShop").SwitchUI(UIShopOpenType.Car);
			}
		}
	}
}
