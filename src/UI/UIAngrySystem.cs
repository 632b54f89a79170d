using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// The anger bar shown with UIGame: its width follows the person's anger, and the full mark
    /// shows when the anger is full.
    /// </summary>
    [AddComponentMenu("Game/UI/UIAngrySystem")]
    public class UIAngrySystem : UIBase
    {
        private static UIAngrySystem _Instance;

        public UISprite spr_AngryBar;
        public GameObject gam_AngryFull;
        /// <summary>
        /// Width of the bar at full anger.
        /// </summary>
        public int barWidth = 200;

        public override void Init()
        {
        }

        public override void Reset()
        {
            SetAngryValue(0, 1);
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Opens the anger bar (UIGame does when it resets).
        /// </summary>
        public static void CreateUIAngrySystem()
        {
            _Instance = gbb.GetUIManager.OpenUI<UIAngrySystem>("UIAngrySystem");
            _Instance.Reset();
        }

        /// <summary>
        /// Closes the anger bar, if open.
        /// </summary>
        public static void DestroyUIAngrySystem()
        {
            if (_Instance == null)
            {
                return;
            }
            gbb.GetUIManager.CloseUIAndClearUIBuffer(_Instance.myGameObject);
            _Instance = null;
        }

        /// <summary>
        /// Shows value out of max on the open anger bar.
        /// </summary>
        public static void SetAngryValue(int value, int max)
        {
            if (_Instance == null)
            {
                return;
            }
            _Instance.spr_AngryBar.width = _Instance.barWidth * value / max;
            _Instance.gam_AngryFull.SetActive(value >= max);
        }
    }
}
