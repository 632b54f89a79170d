/*
 * Shows a short floating text, such as an item pickup message, over a player's car. `Reset`
 * parents it under the game UI, places it at the car's screen position, sets text and color, and
 * plays a tween. `FixedUpdate` keeps it tracking the car. When the tween finishes the object
 * destroys itself, so each tip is single-use.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIItemTips")]
    public class UIItemTips : UIBase
    {
        public UIPlayTween playTween;
        public UILabel lab_Text;
        [HideInInspector]
        public PlayerLocal.Player player;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinished));
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// `uiGame` provides the parent transform, and the local scale is reset to one after
        /// reparenting. The first position is set right away so the tip does not appear at a stale
        /// spot before `FixedUpdate` runs.
        /// </summary>
        public void Reset(string text, Color color, UIGame uiGame, PlayerLocal.Player player)
        {
            this.player = player;
            myTransform.parent = uiGame.myTransform;
            myTransform.localScale = Vector3.one;
            myTransform.position = UIManager.WorldPositionToUIPosition(player.myController.myRigidbody.position, BaseGameMode.MainCamera);
            lab_Text.text = text;
            lab_Text.color = color;
            playTween.Play(true);
        }

        void FixedUpdate()
        {
            // Follows the car's rigidbody position. Tracking stops if the player reference becomes
            // null, but the tip still disappears when the tween ends.
            if (player != null)
            {
                myTransform.position = UIManager.WorldPositionToUIPosition(player.myController.myRigidbody.position, BaseGameMode.MainCamera);
            }
        }

        public override void Dispose()
        {
            playTween.onFinished.Clear();
        }

        /// <summary>
        /// Destroys the whole object, so the tip cannot be reused after one play.
        /// </summary>
        private void onUIPlayTweenFinished()
        {
            GameObject.Destroy(this.myGameObject);
        }
    }
}
