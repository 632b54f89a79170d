/*
 * Shows a kill message that flies from a random point in a screen rectangle to a given target,
 * then runs a callback and destroys itself. The position tween is switched to world space in
 * `Init`. `Reset` then assigns world-space start and end points and plays the tween. Each instance
 * is used once.
 */
using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIKillTips")]
    public class UIKillTips : UIBase
    {
        public UIPlayTween playTween;
        public TweenPosition tween;
        public UILabel lab_Text;

        public System.Action callback;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinished));

            // `from` and `to` are treated as world positions, matching the world-space corner
            // transforms and `to` passed to `Reset`.
            tween.worldSpace = true;
        }

        public override void Reset()
        {
            
        }

        public void Reset(string text, Transform parent, Transform leftTop, Transform rightBottom, Vector3 to, System.Action callback)
        {
            lab_Text.text = text;
            myTransform.parent = parent;
            myTransform.localScale = Vector3.one;

            // The start point is uniformly random inside the rectangle spanned by the two corners.
            // Y runs from the bottom corner up to the top one, and z stays 0.
            Vector3 from = Vector3.zero;
            from.x = Random.Range(leftTop.position.x, rightBottom.position.x);
            from.y = Random.Range(rightBottom.position.y, leftTop.position.y);
            tween.from = from;
            tween.to = to;

            this.callback = callback;

            playTween.Play(true);
        }

        public override void Dispose()
        {
            playTween.onFinished.Clear();
        }

        /// <summary>
        /// The callback runs before the object is destroyed.
        /// </summary>
        private void onUIPlayTweenFinished()
        {
            if(callback != null)
            {
                callback();
            }
            GameObject.Destroy(this.myGameObject);
        }
    }
}
