/*
 * A one-shot flying debris piece: Reset(UICarBox) parents it under the car box and tweens it in
 * world space from the box's position to the debris effect. When the tween ends, it calls
 * AddDebris on the box and destroys itself.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIDebris")]
    public class UIDebris : UIBase
    {
        public UICarBox uiCarBox;
        public UIPlayTween playTween;
        public TweenPosition tweenPosition;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinished));
            // World space is needed because from and to are set from world positions.
            tweenPosition.worldSpace = true;
        }

        public override void Reset()
        {

        }

        public void Reset(UICarBox ui)
        {
            uiCarBox = ui;

            myTransform.SetParent(uiCarBox.myTransform);
            myTransform.localScale = Vector3.one;

            // The end point is the debris effect, so the piece arrives where that effect plays.
            tweenPosition.from = uiCarBox.myTransform.position;
            tweenPosition.to = uiCarBox.eff_DebrisBoom.transform.position;
            playTween.Play(true);
        }

        public override void Dispose()
        {
            playTween.onFinished.Clear();
        }

        private void onUIPlayTweenFinished()
        {
            if (uiCarBox != null)
                uiCarBox.AddDebris();

            Destroy(myGameObject);
        }
    }
}
