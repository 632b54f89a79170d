/*
 * Simulates finding an opponent. `Reset` picks a random wait of 2 to 12 seconds and shows an
 * elapsed-seconds counter. It also spawns a static preview of the player's selected car and plays
 * the intro tween. `Update` counts whole seconds. At the chosen duration it shows a success title,
 * hides the exit button and plays a sound, then after one more second closes the screen and calls
 * the callback. Exiting early closes the screen without calling the callback.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Data;
using ELROREL.Core;
using Assets.Game.Scripts.PlayerLocal;
using System;
using Assets.Game.Scripts.Model;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIMatching")]
    public class UIMatching : UIBase
    {
        public AudioClip sound_Success;
        public UILabel lab_Title;
        public UILabel lab_MatchingTime;
        public GameObject but_Exit;
        public UIPlayTween playTween;
        public Transform showPoint;
        /// <summary>
        /// Preview instance created by `createShowCar` on each `Reset`.
        /// </summary>
        public Controller showCar;
        /// <summary>
        /// Invoked only on a completed match, one second after the success message.
        /// </summary>
        public Action callback;

        /// <summary>
        /// True while counting. It is cleared on success, so the one-second close timer is
        /// registered only once.
        /// </summary>
        private bool _startTime;
        /// <summary>
        /// Seconds accumulated toward the next whole-second tick.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Whole seconds elapsed, as shown in the label.
        /// </summary>
        private int _time;
        /// <summary>
        /// Target wait in seconds. The integer `Random.Range` excludes the upper bound, so it is 2
        /// to 12.
        /// </summary>
        private int _duration;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            UIEventListener.Get(but_Exit).onPress += onExitButtonPressHandler;
        }

        public override void Reset()
        {
            lab_Title.text = LanguageHelper.Instance.GetString("MATCHING OPPONENT");
            _startTime = true;
            _timer = 0f;
            _time = 0;
            _duration = UnityEngine.Random.Range(2, 13);
            updateMatchingTimeShow();
            createShowCar();
            playTween.Play(true);
        }

        /// <summary>
        /// `Reset()` runs first and the callback is stored afterwards. The callback is only read in
        /// the timer callback, so this order is enough.
        /// </summary>
        public void Reset(Action callback)
        {
            Reset();
            this.callback = callback;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Exit).onPress -= onExitButtonPressHandler;
        }

        protected void Update()
        {
            if (_startTime)
            {
                // On a tick frame `_timer` is reset to 0 and that frame's delta is not added. For
                // example, with a 2 s duration, success shows after roughly two seconds and the
                // screen closes about a second later.
                if (_timer >= 1f)
                {
                    _timer = 0f;
                    _time += 1;
                    updateMatchingTimeShow();
                    if (_time >= _duration)
                    {
                        _startTime = false;
                        lab_Title.text = LanguageHelper.Instance.GetString("MATCH SUCCESS");
                        but_Exit.SetActive(false);
                        gbb.GetSoundManager.PlayEF(sound_Success, 1f, 1f);
                        // The one-second delay before closing lets the success message and sound
                        // play out.
                        gbb.GetTimeManager.timerManager.Regist((Timer t) =>
                        {
                            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                            if (callback != null)
                            {
                                callback();
                            }
                        }, 1f);
                    }
                }
                else
                {
                    _timer += Time.deltaTime;
                }
            }
        }

        void updateMatchingTimeShow()
        {
            lab_MatchingTime.text = LanguageHelper.Instance.GetString("Time spent:") + " " + _time + " " + LanguageHelper.Instance.GetString("sec");
        }

        /// <summary>
        /// Falls back to the dice prefab when the selected car id has no model. The copy is then
        /// prepared like a display model: no physics, no collider, and no collision, effect,
        /// trigger or exhaust children.
        /// </summary>
        void createShowCar()
        {
            CarModel model = GlobalRes.Instance.GetCarModel(GameLocalDataHelper.Instance.data.selectCarID);
            if (model == null)
            {
                showCar = GameObject.Instantiate(GlobalRes.Instance.Prefab_Dice).GetComponent<Controller>();
            }
            else
            {
                showCar = GameObject.Instantiate(model.prefab).GetComponent<Controller>();
            }
            showCar.myTransform.SetParent(showPoint);
            // Uses the "NGUI" layer, while the car reward popup uses "NGUITop".
            UIManager.SetGameObjectLayer(showCar.myTransform, LayerMask.NameToLayer("NGUI"));
            showCar.myRigidbody.useGravity = false;
            showCar.myRigidbody.isKinematic = true;
            showCar.GetComponent<Collider>().enabled = false;
            Transform t = showCar.myTransform.Find("collision");
            if (t != null)
            {
                GameObject.Destroy(t.gameObject);
            }
            t = showCar.myTransform.Find("effect");
            if (t != null)
            {
                GameObject.Destroy(t.gameObject);
            }
            // Unlike the two children above, "triggerpoint" is looked up without a null check.
            // Both the car prefabs and the dice prefab must contain it.
            GameObject.Destroy(showCar.myTransform.Find("triggerpoint").gameObject);
            for (int i = 0; i < showCar.exhausts.Length; i++)
            {
                GameObject.Destroy(showCar.exhausts[i].gameObject);
            }
            showCar.exhausts = new ParticleSystem[0];
            showCar.myTransform.localScale = Vector3.one;
            showCar.myTransform.localPosition = Vector3.zero;
            showCar.myTransform.localRotation = Quaternion.Euler(Vector3.zero);

            // Cross-fades to the idle "wait" clip on the car's animation.
            showCar.carAnimation.CrossFade("wait");
        }

        void onExitButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            }
        }
    }
}
