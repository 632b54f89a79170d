/*
 * Floats a score text up from a point in the 3D world. Reset(text, uiGame, worldPosition) parents
 * the label under the game UI at the matching screen spot and plays a tween that lifts it 90
 * units. When the tween finishes, the handler wired in Init destroys the object.
 */
using Assets.Game.Scripts.GameMode;
using UnityEngine;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UIScoreTips")]
	public class UIScoreTips : UIBase
	{
		public UILabel lab_Score;
		public UIPlayTween playTween;
		public TweenPosition tweenPosition;
		
		public override void Init()
		{
			playTween.resetOnPlay = true;
			
			playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinishedHandler));
		}
		
		public override void Reset()
		{
		}
		
		public void Reset(string text, UIGame uiGame, Vector3 worldPosition)
		{
			lab_Score.text = text;
			
			tweenPosition.from = UIManager.WorldPositionToUIPosition(worldPosition, BaseGameMode.MainCamera);
			// Vector3 is a value type, so raising to.y leaves from unchanged.
			tweenPosition.to = tweenPosition.from;
			tweenPosition.to.y += 90;
			
			myTransform.parent = uiGame.myTransform;
			myTransform.localScale = Vector3.one;
			myTransform.localPosition = tweenPosition.from;
			
			//播放动画
			playTween.Play(true);
		}
		
		public override void Dispose()
		{
			playTween.onFinished.Clear();
		}
		
		private void onUIPlayTweenFinishedHandler()
		{
			Destroy(myGameObject);
		}
	}
}
