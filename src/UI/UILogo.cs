/*
 * Shows the logo screen for `lifeTime` seconds, then closes it and loads the selected scene.
 * `Init` records the deadline, and `Update` checks it each frame.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UILogo")]
    public class UILogo : UIBase
    {
        public float lifeTime;

        private bool _isLoad;
        private float _timer;

        public override void Init()
        {
            _isLoad = false;
            // Absolute deadline in game time. For example, `lifeTime` 2 set at Time.time 0.5 gives
            // 2.5.
            _timer = lifeTime + Time.time;
        }

        public override void Reset()
        {
        }

        public override void Dispose()
        {
        }

        void Update()
        {
            if (_isLoad == false)
            {
                if (_timer < Time.time)
                {
                    // The flag is set before the UI is closed and the scene is loaded, so this
                    // happens only once even if `Update` runs again.
                    _isLoad = true;
                    gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                    BaseGameMode.LoadSceneBySelect(false);
                }
            }
        }
    }
}
