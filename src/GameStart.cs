using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.TNetGame.Game.Player;
using Assets.Game.Scripts.UI;
using ELROREL.Core;

namespace Assets.Game.Scripts
{
    /// <summary>
    /// The start class of the first scene: reads the saved data, keeps itself and the framework
    /// across scenes and opens the logo, which loads the first map.
    /// </summary>
    [AddComponentMenu("Game/GameStart")]
    public class GameStart : MonoBehaviour
    {
        void Awake()
        {
            // The local data, the rank and the language table are read on first use; the RaldaZo
            // helper's Instance leaves its nickname unread until Init.
            RaldaZoRanklistHelper.Instance.Init();

            DontDestroyOnLoad(gameObject);

            // Sound and control mode are saved settings; UISettings and UIGame change them later.
            AudioListener.volume = GameLocalDataHelper.Instance.data.isEnableListener ? 1 : 0;
            PlayerInput.CurrentControlMode = GameLocalDataHelper.Instance.data.controlMode == 0 ? ControlMode.Button : ControlMode.Joystick;
            TNetInput.CONTROL_MODE = PlayerInput.CurrentControlMode;

            gbb.GetUIManager.OpenUI<UILogo>("UILogo").Reset();
        }
    }
}
