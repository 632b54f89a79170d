/*
 * Shows a floating name tag (nickname and a country-flag sprite) over one player in the match.
 * `Reset(player, trans)` binds the player and attaches the tag under a UI parent. From then on,
 * `Update` moves the tag to the player's item hang point each frame and hides it while the player
 * is dead. The tag destroys its own GameObject once the player reference becomes null.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGamePlayer")]
    public class UIGamePlayer : UIBase
    {
        public PlayerLocal.Player player;
        public GameObject root;
        public UISprite spr_Flag;
        public UILabel lab_Nickname;
        public TweenScale tweenScale;

        public override void Init()
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Binds the tag to a player and parents it under `trans`. The scale is reset to one
        /// because the parent's scale would otherwise carry over. The tag's scale tween is then
        /// played forward.
        /// </summary>
        public void Reset(PlayerLocal.Player player, Transform trans)
        {
            this.player = player;
            myTransform.SetParent(trans);
            myTransform.localScale = Vector3.one;

            // The country string is used directly as the sprite name. The flag is sized to that
            // sprite and then hidden, so it is only visible if something else activates it later.
            spr_Flag.spriteName = player.country;
            spr_Flag.MakePixelPerfect();
            spr_Flag.cachedGameObject.SetActive(false);

            lab_Nickname.text = player.nickname;

            tweenScale.PlayForward();
        }

        public override void Dispose()
        {
        }

        protected void Update()
        {
            if (player != null)
            {
                // Only `root` is toggled, so this component keeps running while the player is dead
                // and can show the tag again on revival.
                root.SetActive(!player.IsDeath());
                // Projects the player's item hang point through the main game camera into UI
                // space, so the tag tracks the car every frame.
                myTransform.position = UIManager.WorldPositionToUIPosition(player.myController.itemHangPoint.position, BaseGameMode.MainCamera);
            }
            else
            {
                GameObject.Destroy(myGameObject);
            }
        }
    }
}
