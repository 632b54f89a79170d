/*
 * Expression picker: pressing any object in expressions closes the panel and passes that object's
 * name to the callback given to Reset(Action<string>). The close button only closes the panel.
 */
using System;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{

    [AddComponentMenu("Game/UI/UIExpression")]
    public class UIExpression : UIBase
    {
        public UIPlayTween playTween;
        public GameObject but_Close;
        public GameObject[] expressions;//表情，回调自动传入表情名字以取Sprite

        /// <summary>
        /// 添加点击表情成功回调
        /// </summary>
        public Action<string> successCallback;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
            for (int i = 0; i < expressions.Length; i++)
            {
                UIEventListener.Get(expressions[i]).onPress += onExpressionPressHandler; 
            }
        }

        public override void Reset()
        {

        }

        /// <summary>
        /// Replaces any earlier callback rather than adding to it, then replays the opening tween
        /// from its start.
        /// </summary>
        public void Reset(Action<string> successCallback)
        {
            Reset();

            this.successCallback = successCallback;

            playTween.Play(true);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
            for (int i = 0; i < expressions.Length; i++)
            {
                UIEventListener.Get(expressions[i]).onPress -= onExpressionPressHandler;
            }
        }

        protected void onCloseButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            }
        }

        protected void onExpressionPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // The panel is closed before the callback runs, so the callback can open other UI
                // without this panel still showing.
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                if (successCallback != null)
                {
                    // The pressed GameObject's name is the value passed, so renaming an expression
                    // object changes what the callback receives.
                    successCallback(go.name);
                }
            }
        }
    }
}
