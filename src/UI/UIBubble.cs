using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Expression bubble over a player: follows the player's item hang point and is destroyed when
    /// its tween ends.
    /// </summary>
    [AddComponentMenu("Game/UI/UIBubble")]
    public class UIBubble : UIBase
    {
        public UISprite spr_Expression;
        public UIPlayTween playTween;
        [HideInInspector]
        public Player player;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinished));
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Picks one sprite of the type's set at random; the int Range excludes its top, so every
        /// index is valid.
        /// </summary>
        public void SetExpression(UIGame uiGame, Player player, ExpressionType type)
        {
            string[] sprites = UIGame.BOREDS;
            switch (type)
            {
                case ExpressionType.Angry: sprites = UIGame.ANGRES; break;
                case ExpressionType.Panic: sprites = UIGame.PANICS; break;
            }

            SetExpression(uiGame, player, sprites[Random.Range(0, sprites.Length)]);
        }

        public void SetExpression(UIGame uiGame, Player player, string sprite)
        {
            this.player = player;
            myTransform.parent = uiGame.myTransform;
            myTransform.localScale = Vector3.one;

            spr_Expression.spriteName = sprite;
            spr_Expression.MakePixelPerfect();

            follow();
            playTween.Play(true);
        }

        public override void Dispose()
        {
            playTween.onFinished.Clear();
        }

        /// <summary>
        /// A bubble whose player is gone is destroyed at once.
        /// </summary>
        void Update()
        {
            if (player != null)
            {
                follow();
            }
            else
            {
                Destroy(myGameObject);
            }
        }

        private void follow()
        {
            myTransform.position = UIManager.WorldPositionToUIPosition(player.myController.itemHangPoint.position, BaseGameMode.MainCamera);
        }

        private void onUIPlayTweenFinished()
        {
            Destroy(myGameObject);
        }
    }
}
