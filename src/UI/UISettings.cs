/*
 * Runs the settings screen with three panels: settings, help and about. Each toggle flips a value
 * in the local data and refreshes its button sprite. Sound and shadow also apply the change at
 * once. Choosing a language re-runs Reset so every label and the help text switch. The data is
 * saved only when the screen is closed from the settings panel.
 */
using Assets.Game.Scripts.Data;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UISettings")]
	public class UISettings : UIBase
	{
		public GameObject but_Close;
		public GameObject but_Sound;
		public GameObject but_Help;
		public GameObject but_Shadow;
		public GameObject but_Control;
		public GameObject but_About;
		public GameObject but_GiftCode;
		public UILabel lab_Sound;
		public UILabel lab_Help;
		public UILabel lab_Shadow;
		public UILabel lab_Control;
		public UILabel lab_About;
		public UILabel lab_GiftCode;
		public UILabel lab_Language;
		public UILabel lab_PopList;
		public UILabel lab_Help_Description;
		public UIButton uibut_Sound;
		public UIButton uibut_Shadow;
		public UIButton uibut_Control;
		public UIPopupList pop_Language;
		public GameObject con_Settings;
		public GameObject con_Help;
		public GameObject con_About;
		public TextAsset text_Help_CN;
		public TextAsset text_Help_EN;
		
		public override void Init()
		{
			UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
			UIEventListener.Get(but_Sound).onPress += onSoundButtonPressHandler;
			UIEventListener.Get(but_Help).onPress += onHelpButtonPressHandler;
			UIEventListener.Get(but_Shadow).onPress += onShadowButtonPressHandler;
			UIEventListener.Get(but_Control).onPress += onControlButtonPressHandler;
			UIEventListener.Get(but_About).onPress += onAboutButtonPressHandler;
			UIEventListener.Get(but_GiftCode).onPress += onGiftCodeButtonPressHandler;
			
			pop_Language.onChange.Add(new EventDelegate(onLanguagePopupListChangeHandler));
		}
		
		public override void Reset()
		{
			lab_Sound.text = LanguageHelper.Instance.GetString("SOUND");
			lab_Help.text = LanguageHelper.Instance.GetString("HELP");
			lab_Shadow.text = LanguageHelper.Instance.GetString("SHADOW");
			lab_Control.text = LanguageHelper.Instance.GetString("CONTROL");
			lab_About.text = LanguageHelper.Instance.GetString("ABOUT");
			lab_GiftCode.text = LanguageHelper.Instance.GetString("GIFT CODE");
			lab_Language.text = LanguageHelper.Instance.GetString("LANGUAGE");
			// These two strings must match the popup items handled in
			// onLanguagePopupListChangeHandler.
			lab_PopList.text = GameLocalDataHelper.Instance.data.language == LanguageType.CN ? "中文" : "ENGLISH";
			
			lab_Help_Description.text = GameLocalDataHelper.Instance.data.language == LanguageType.CN ? text_Help_CN.text : text_Help_EN.text;
			
			pop_Language.value = lab_PopList.text;
			
			con_Settings.SetActive(true);
			con_Help.SetActive(false);
			con_About.SetActive(false);
			
			// Shadow switching works by stepping quality levels, so the button is disabled unless
			// exactly two levels exist.
			if (QualitySettings.names.Length != 2)
			{
				uibut_Shadow.isEnabled = false;
			}
			
			setSoundButton();
			setShadowButton();
			setControlButton();
		}
		
		public override void Dispose()
		{
			UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
			UIEventListener.Get(but_Sound).onPress -= onSoundButtonPressHandler;
			UIEventListener.Get(but_Help).onPress -= onHelpButtonPressHandler;
			UIEventListener.Get(but_Shadow).onPress -= onShadowButtonPressHandler;
			UIEventListener.Get(but_About).onPress -= onAboutButtonPressHandler;
			UIEventListener.Get(but_Control).onPress -= onControlButtonPressHandler;
			UIEventListener.Get(but_GiftCode).onPress -= onGiftCodeButtonPressHandler;
			
			pop_Language.onChange.Clear();
		}
		
		private void setSoundButton()
		{
			if (GameLocalDataHelper.Instance.data.isEnableListener)
			{
				uibut_Sound.normalSprite = "but_sound_open";
			}
			else
			{
				uibut_Sound.normalSprite = "but_sound_close";
			}
		}
		
		private void setShadowButton()
		{
			if (GameLocalDataHelper.Instance.data.isEnableShadow)
			{
				uibut_Shadow.normalSprite = "but_shadow_open";
			}
			else
			{
				uibut_Shadow.normalSprite = "but_shadow_close";
			}
		}
		
		private void setControlButton()
		{
			if (GameLocalDataHelper.Instance.data.controlMode == 0)
			{
				uibut_Control.normalSprite = "but_control_0";
			}
			else
			{
				uibut_Control.normalSprite = "but_control_1";
			}
		}
		
		private void onCloseButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// Close works as a back button: from help or about it returns to the settings
				// panel, and only from settings does it save and go to UIStart.
				if (con_Settings.activeSelf == true)
				{
					GameLocalDataHelper.Instance.Save();
					
					gbb.GetUIManager.CloseUI(myGameObject);
					
					gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>().Reset();
				}
				else
				{
					con_Settings.SetActive(true);
					con_Help.SetActive(false);
					con_About.SetActive(false);
				}
			}
		}
		
		private void onSoundButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// Volume is set to 1 or 0 for the whole AudioListener, so all game audio follows
				// the flag.
				GameLocalDataHelper.Instance.data.isEnableListener = !GameLocalDataHelper.Instance.data.isEnableListener;
				
				//控制音量
				if (GameLocalDataHelper.Instance.data.isEnableListener)
				{
					AudioListener.volume = 1;
				}
				else
				{
					AudioListener.volume = 0;
				}
				
				//改变按钮
				setSoundButton();
			}
		}
		
		private void onHelpButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				con_Settings.SetActive(false);
				con_Help.SetActive(true);
				con_About.SetActive(false);
			}
		}
		
		private void onShadowButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// With exactly two quality levels, stepping up or down moves between them. The
				// sprite is refreshed even when nothing changed.
				if (QualitySettings.names.Length == 2)
				{
					GameLocalDataHelper.Instance.data.isEnableShadow = !GameLocalDataHelper.Instance.data.isEnableShadow;
					
					//控制阴影
					if (GameLocalDataHelper.Instance.data.isEnableShadow)
					{
						QualitySettings.IncreaseLevel();
					}
					else
					{
						QualitySettings.DecreaseLevel();
					}
				}
				
				//改变按钮
				setShadowButton();
			}
		}
		
		private void onControlButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// The mode flips between 0 and 1, and any nonzero value becomes 0.
				GameLocalDataHelper.Instance.data.controlMode = GameLocalDataHelper.Instance.data.controlMode == 0 ? 1 : 0;
				
				setControlButton();
			}
		}
		
		private void onAboutButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// Opens a store link built from Application.identifier.
				Application.OpenURL("market://details?id=" + Application.identifier);
			}
		}
		
		private void onGiftCodeButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				gbb.GetUIManager.OpenUI<UIGiftCode>("UIGiftCode").Reset();
			}
		}
		
		private void onLanguagePopupListChangeHandler()
		{
			// A value other than these two leaves the language as it is. Reset still runs and
			// re-reads every label.
			switch (pop_Language.value)
			{
			case "ENGLISH": GameLocalDataHelper.Instance.data.language = LanguageType.EN; break;
			case "中文": GameLocalDataHelper.Instance.data.language = LanguageType.CN; break;
			}
			
			Reset();
		}
	}
}
