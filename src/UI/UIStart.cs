using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using TNet;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Start menu over the map: starts the mode behind it or leads to every other screen.
    /// </summary>
    [AddComponentMenu("Game/UI/UIStart")]
    public class UIStart : UIBase
    {
        public UILabel lab_Start;
        public UILabel lab_ClassicMode;
        public UILabel lab_IOMode;
        public UILabel lab_SelectCar;
        public UILabel lab_Ranking;
        public UILabel lab_Shop;
        public UILabel lab_Gold;
        public GameObject but_Start;
        public GameObject but_ClassicMode;
        public GameObject but_IOMode;
        public GameObject but_SelectCar;
        public GameObject but_Settings;
        public GameObject but_Ranking;
        public GameObject but_Shop;
        /// <summary>
        /// Joins the online match.
        /// </summary>
        public GameObject but_Online;
        public UIPlayTween pt_Menu;

        /// <summary>
        /// 引导: points at the classic modes button until UIClassicMode's start raises guid to 2.
        /// </summary>
        public GameObject guid_Arrow;

        public override void Init()
        {
            pt_Menu.resetOnPlay = true;

            UIEventListener.Get(but_Start).onPress += onStartButtonPressHandler;
            UIEventListener.Get(but_ClassicMode).onPress += onClassicModeButtonPressHandler;
            UIEventListener.Get(but_IOMode).onPress += onIOModeButtonPressHandler;
            UIEventListener.Get(but_SelectCar).onPress += onSelectCarButtonPressHandler;
            UIEventListener.Get(but_Settings).onPress += onSettingsButtonPressHandler;
            UIEventListener.Get(but_Ranking).onPress += onRankingButtonPressHandler;
            UIEventListener.Get(but_Shop).onPress += onShopButtonPressHandler;
            UIEventListener.Get(but_Online).onPress += onOnlineButtonPressHandler;
            UIShop.onProcessPurchase += onProcessPurchaseHandler;
        }

        public override void Reset()
        {
            lab_Start.text = LanguageHelper.Instance.GetString("START");
            lab_ClassicMode.text = LanguageHelper.Instance.GetString("SELECT MODE");
            lab_IOMode.text = LanguageHelper.Instance.GetString("IO MODE");
            lab_SelectCar.text = LanguageHelper.Instance.GetString("SELECT");
            lab_Ranking.text = LanguageHelper.Instance.GetString("RANKING");
            lab_Shop.text = LanguageHelper.Instance.GetString("SHOP");
            lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();

            guid_Arrow.SetActive(GameLocalDataHelper.Instance.data.guid < 2);

            pt_Menu.Play(true);
        }

        /// <summary>
        /// Opened by a new game mode with its person player: while the menu is up the camera looks
        /// at that player's car close up; StartGame then follows it.
        /// </summary>
        public void Reset(Player player)
        {
            Reset();
            CameraManager cameraManager = BaseGameMode.Instance.mapManager.cameraManager;
            cameraManager.player = player;
            cameraManager.SetCameraActiveMode(CameraActiveMode.CloseObservation);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Start).onPress -= onStartButtonPressHandler;
            UIEventListener.Get(but_ClassicMode).onPress -= onClassicModeButtonPressHandler;
            UIEventListener.Get(but_IOMode).onPress -= onIOModeButtonPressHandler;
            UIEventListener.Get(but_SelectCar).onPress -= onSelectCarButtonPressHandler;
            UIEventListener.Get(but_Settings).onPress -= onSettingsButtonPressHandler;
            UIEventListener.Get(but_Ranking).onPress -= onRankingButtonPressHandler;
            UIEventListener.Get(but_Shop).onPress -= onShopButtonPressHandler;
            UIEventListener.Get(but_Online).onPress -= onOnlineButtonPressHandler;
            UIShop.onProcessPurchase -= onProcessPurchaseHandler;
        }

        /// <summary>
        /// Starts the mode behind the menu, as CreateGameMode does for an immediate start.
        /// </summary>
        private void onStartButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                BaseGameMode.Instance.StartGame();
                gbb.GetUIManager.OpenUI<UIGame>("UIGame").Reset();
            }
        }

        /// <summary>
        /// Classic modes, IO mode, car select and settings reopen this menu from their back
        /// buttons, so the menu closes first.
        /// </summary>
        private void onClassicModeButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                gbb.GetUIManager.OpenUI<UIClassicMode>("UIClassicMode").Reset();
            }
        }

        private void onIOModeButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                gbb.GetUIManager.OpenUI<UIIOMode>("UIIOMode").Reset();
            }
        }

        private void onSelectCarButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                gbb.GetUIManager.OpenUI<UISelectCar>("UISelectCar").Reset();
            }
        }

        private void onSettingsButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                gbb.GetUIManager.OpenUI<UISettings>("UISettings").Reset();
            }
        }

        /// <summary>
        /// The ranking list and the shop only close themselves, so the menu stays open under them.
        /// </summary>
        private void onRankingButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.OpenUI<UIRanklist>("UIRanklist").Reset();
            }
        }

        private void onShopButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.OpenUI<UIShop>("UIShop").SwitchUI(UIShopOpenType.Gold);
            }
        }

        /// <summary>
        /// Gold bought in the shop opened over the menu shows at once.
        /// </summary>
        private void onProcessPurchaseHandler()
        {
            lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
        }

        /// <summary>
        /// Joins the online channel of one of the endless mode's maps; its scene holds the match.
        /// </summary>
        private void onOnlineButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                GameModeModel gmm = GlobalRes.Instance.GetGameModeModel(GameModeType.EndlessMode);
                MapModel mm = GlobalRes.Instance.GetMapModel(gmm.supportMapIDs[UnityEngine.Random.Range(0, gmm.supportMapIDs.Length)]);
                TNManager.JoinChannel(mm.channelID, mm.tnetSceneName);
            }
        }
    }
}
