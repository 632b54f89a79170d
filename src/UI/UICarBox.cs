/*
 * Runs a car box bought with gold. The buy handler checks for at least 300 gold and at least one
 * unowned car in the gold pool, then hides the main panel and plays the box's "open" animation.
 * OnOpenAnimationFinishedHandler then draws a weighted random car and shows a stripped copy of its
 * prefab growing and spinning under carCenter. It grants the car, or a debris piece if the car is
 * already owned, then takes 300 gold and saves. Init and Dispose attach and detach the handlers,
 * and Reset returns the panel to its starting state.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game.Scripts.Model;
using ELROREL.Core;
using ELROREL.Core.Manager;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.GameMode;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// gets the box car.
    /// </summary>
    [AddComponentMenu("Game/UI/UICarBox")]
    public class UICarBox : UIBase
    {
        /// <summary>
        /// Played when the buy press starts the open animation; sound_CarBoxGetCar is played at the
        /// reveal, and only sound_GetDebris is null-checked before use.
        /// </summary>
        public AudioClip sound_CarBoxOpen;
        public AudioClip sound_CarBoxGetCar;
        public AudioClip sound_GetDebris;
        /// <summary>
        /// Instantiated once for each duplicate draw; its UIDebris component flies to the debris
        /// effect and then calls AddDebris.
        /// </summary>
        public GameObject prefab_UIDebris;
        public Animator ani_CarBox;
        public UILabel lab_Gold;
        public UILabel lab_Debris;
        public UILabel lab_Price;
        public UILabel lab_CarName;
        public GameObject but_Close;
        public GameObject but_Buy;
        /// <summary>
        /// Shares onBuyButtonPressHandler with but_Buy, so both buttons behave the same.
        /// </summary>
        public GameObject but_BuyHide;
        /// <summary>
        /// Continue makes the drawn car the selected car and loads a scene; but_Get_CarBox calls
        /// Reset to offer another purchase.
        /// </summary>
        public GameObject but_Get_Continue;
        public GameObject but_Get_CarBox;
        public GameObject but_PlusGold;
        public GameObject pan_Main;
        public GameObject pan_Get;
        /// <summary>
        /// Parent of the displayed car, which is placed at its local origin with zero rotation.
        /// </summary>
        public Transform carCenter;

        /// <summary>
        /// car rotate speed.
        /// </summary>
        public float rotate;
        /// <summary>
        /// car smooth zoom speed.
        /// </summary>
        public float smoothScale;

        /// <summary>
        /// Box explode effect.
        /// </summary>
        public ParticleSystem eff_Boom;
        /// <summary>
        /// white tween of show car.
        /// </summary>
        public UIPlayTween twe_White;

        /// <summary>
        /// Debris explode effect
        /// </summary>
        public ParticleSystem eff_DebrisBoom;
        /// <summary>
        /// tween of show debris.
        /// </summary>
        public UIPlayTween twe_Debris;

        /// <summary>
        /// show current car star level
        /// </summary>
        public GameObject[] go_StarLevels;

        /// <summary>
        /// guid arrow
        /// </summary>
        public GameObject guid_Arrow;

        /// <summary>
        /// Id from the latest draw, written as the selected car by the continue button; it stays 0
        /// until a first draw.
        /// </summary>
        private int _currentGetCarId;
        /// <summary>
        /// Displayed car instance; null until the first reveal, and destroyed on Reset and before
        /// each new reveal. Update animates it only while it is non-null.
        /// </summary>
        private Controller _currentGetCar;

        /// <summary>
        /// Called after the close button closes the panel; Reset(Action) replaces it.
        /// </summary>
        public System.Action onCloseHandler;

        /// <summary>
        /// The static UIShop.onProcessPurchase subscription refreshes the gold label after a shop
        /// purchase and keeps a reference to this panel until Dispose removes it. resetOnPlay makes
        /// each tween restart from its beginning every time it plays.
        /// </summary>
        public override void Init()
        {
            UIEventListener.Get(but_Close).onPress += onCloseButtonPressHandler;
            UIEventListener.Get(but_Buy).onPress += onBuyButtonPressHandler;
            UIEventListener.Get(but_BuyHide).onPress += onBuyButtonPressHandler;
            UIEventListener.Get(but_Get_Continue).onPress += onContinueButtonPressHandler;
            UIEventListener.Get(but_Get_CarBox).onPress += onCarBoxButtonPressHandler;
            UIEventListener.Get(but_PlusGold).onPress += onPlusGoldButtonPressHandler;
            UIShop.onProcessPurchase += onUpdateShowHandler;

            twe_White.resetOnPlay = true;
            twe_Debris.resetOnPlay = true;
        }

        /// <summary>
        /// Puts the panel back to its pre-purchase state: the shown car is destroyed, the effects
        /// are stopped, the main panel is shown, the "create" animation plays and every star is
        /// hidden.
        /// </summary>
        public override void Reset()
        {
            if (_currentGetCar != null)
            {
                Destroy(_currentGetCar.myGameObject);
            }

            // Displayed price; it matches the 300 checked in the buy handler and deducted after
            // the reveal.
            lab_Price.text = (300).ToString();

            eff_Boom.Stop();
            eff_DebrisBoom.Stop();

            pan_Main.SetActive(true);
            pan_Get.SetActive(false);

            ani_CarBox.Play("create");

            setShowStarLevel(0);

            onUpdateShowHandler();

            // The guide arrow shows only at guide step 3; the buy press moves that step to 4.
            guid_Arrow.SetActive(GameLocalDataHelper.Instance.data.guid == 3);
        }

        /// <summary>
        /// Clearing the field before += leaves only the new callback. A null argument leaves no
        /// close callback at all.
        /// </summary>
        public void Reset(System.Action onCloseHandler)
        {
            Reset();

            if (this.onCloseHandler != null)
                this.onCloseHandler = null;

            this.onCloseHandler += onCloseHandler;
        }

        /// <summary>
        /// Removes exactly the handlers added in Init, including the static shop event.
        /// </summary>
        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPress -= onCloseButtonPressHandler;
            UIEventListener.Get(but_Buy).onPress -= onBuyButtonPressHandler;
            UIEventListener.Get(but_BuyHide).onPress -= onBuyButtonPressHandler;
            UIEventListener.Get(but_Get_Continue).onPress -= onContinueButtonPressHandler;
            UIEventListener.Get(but_Get_CarBox).onPress -= onCarBoxButtonPressHandler;
            UIEventListener.Get(but_PlusGold).onPress -= onPlusGoldButtonPressHandler;
            UIShop.onProcessPurchase -= onUpdateShowHandler;
        }

        /// <summary>
        /// Each frame while a car is shown, grows its scale toward one and spins it.
        /// </summary>
        private void Update()
        {
            if (_currentGetCar != null)
            {
                // Only the x component is checked, because the car is always scaled uniformly from
                // Vector3.zero.
                if (!Mathf.Approximately(_currentGetCar.myTransform.localScale.x, 1))
                {
                    _currentGetCar.myTransform.localScale = Vector3.Slerp(_currentGetCar.myTransform.localScale, Vector3.one, smoothScale * Time.deltaTime);
                    // Slerp approaches one without reaching it, so the scale snaps to exactly one
                    // once it is within 0.05. This also stops later frames from redoing the
                    // scaling.
                    if (Mathf.Abs(1 - _currentGetCar.myTransform.localScale.x) < 0.05f)
                    {
                        _currentGetCar.myTransform.localScale = Vector3.one;
                    }
                }

                // Spins about the local Y axis at rotate degrees per second.
                _currentGetCar.myTransform.Rotate(new Vector3(0, rotate * Time.deltaTime, 0));
            }
        }

        /// <summary>
        /// Adds one debris and saves at once, then plays the debris effect, tween and optional
        /// sound and refreshes the labels. UIDebris calls it when its flight ends.
        /// </summary>
        public void AddDebris()
        {
            GameLocalDataHelper.Instance.data.debris++;
            GameLocalDataHelper.Instance.Save();

            eff_DebrisBoom.Play();
            twe_Debris.Play(true);

            if (sound_GetDebris != null)
                gbb.GetSoundManager.PlayEF(sound_GetDebris, 1f, 1f);

            onUpdateShowHandler();
        }

        /// <summary>
        /// random car
        /// </summary>
        /// <returns></returns>
        private int randomCarId()
        {
            // Weighted draw over the gold car pool. Owned cars weigh w = min(2 × owned count, n −
            // 1) and unowned cars weigh n − w, where n is the pool size.
            RewardPoolModel model = GlobalRes.Instance.GoldCarPoolModel;

            int finallyId = 0;

            int ownCarCount = 0;

            int totalWeight = 0;
            for (int i = 0; i < model.ids.Length; i++)
            {
                if (GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(model.ids[i]))
                {
                    ownCarCount++;
                }
            }
            CarWeight weight = null;
            CarWeight[] randomweights = new CarWeight[model.ids.Length];

            // Example with n = 5: owning 1 gives w = 2, so one owned car weighs 2 and four unowned
            // weigh 3 each, total 14. Owning 2 gives w = 4, so two owned weigh 4 each and three
            // unowned weigh 1 each, total 11.
            int weightValue = ownCarCount * 2;
            // The clamp keeps the unowned weight at least 1. With no owned cars, w is 0 and only
            // unowned cars can be drawn.
            weightValue = weightValue >= model.ids.Length ? model.ids.Length - 1 : weightValue;

            for (int j = 0; j < model.ids.Length; j++)
            {
                weight = new CarWeight();

                weight.id = model.ids[j];
                if (GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(weight.id))
                {
                    weight.weight = weightValue;
                }
                else
                {
                    weight.weight = model.ids.Length - weightValue;
                }
                totalWeight += weight.weight;

                randomweights[j] = weight;
            }

            int rangeStart = 0;
            // Random.Range with ints excludes the upper bound, so randomValue lies in [0,
            // totalWeight) and always lands in some cumulative range when the total is positive.
            int randomValue = Random.Range(0, totalWeight);
            int currentValue = 0;
            // Walks the cumulative ranges. With weights 2,3,3,3,3, a randomValue of 4 fails [0,2),
            // then falls in [2,5) and picks the second id.
            for (int j = 0; j < randomweights.Length; j++)
            {
                currentValue += randomweights[j].weight;
                if (randomValue >= rangeStart && randomValue < currentValue)
                {
                    finallyId = randomweights[j].id;
                    break;
                }
                else
                {
                    rangeStart = currentValue;
                }
            }

            // Returns 0 if the pool is empty or every weight is 0, because then no range matches.
            return finallyId;
        }

        /// <summary>
        /// Sets the show star level.
        /// </summary>
        /// <param name="starLevel">Star level.</param>
        private void setShowStarLevel(int starLevel)
        {
            // Turns a 1-based star level into an array index, so level 3 shows element 2. A level
            // of 0, or one above the array length, hides every star.
            starLevel--;

            for (int i = 0; i < go_StarLevels.Length; i++)
            {
                go_StarLevels[i].SetActive(i == starLevel);
            }
        }

        /// <summary>
        /// Updates the show handler.
        /// </summary>
        private void onUpdateShowHandler()
        {
            // Reads the values straight from local data; it also runs on shop purchases through
            // the event set in Init.
            lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
            lab_Debris.text = GameLocalDataHelper.Instance.data.debris.ToString();
        }

        /// <summary>
        /// open car box animation callback.
        /// </summary>
        public void OnOpenAnimationFinishedHandler()
        {
            // Runs when the box's "open" animation has finished; it draws, shows and grants the
            // car.
            gbb.GetSoundManager.PlayEF(sound_CarBoxGetCar, 1f, 1f);

            eff_Boom.Play();
            twe_White.Play(true);

            // The draw happens here, not in the buy handler, so the buy press only checks that a
            // purchase is allowed.
            _currentGetCarId = randomCarId();
            if (_currentGetCar != null)
            {
                Destroy(_currentGetCar.myGameObject);
            }

            _currentGetCar = GameObject.Instantiate(GlobalRes.Instance.GetCarModel(_currentGetCarId).prefab).GetComponent<Controller>();
            // Moves the car onto the NGUI layer so it renders with the UI rather than the game
            // scene.
            UIManager.SetGameObjectLayer(_currentGetCar.myTransform, LayerMask.NameToLayer("NGUI"));

            // Physics is turned off so the display car neither falls nor collides while it spins
            // in the UI.
            _currentGetCar.myRigidbody.useGravity = false;
            _currentGetCar.myRigidbody.isKinematic = true;
            _currentGetCar.GetComponent<Collider>().enabled = false;

            // Collision and effect children are optional and removed only if present.
            Transform trans_collision = _currentGetCar.myTransform.Find("collision");
            if (trans_collision != null)
                Destroy(trans_collision.gameObject);

            Transform trans_effect = _currentGetCar.myTransform.Find("effect");
            if (trans_effect != null)
                Destroy(trans_effect.gameObject);

            Destroy(_currentGetCar.myTransform.Find("triggerpoint").gameObject);

            // The exhaust particle objects are destroyed, and the array is then replaced with an
            // empty one so it no longer points at destroyed systems.
            for (int i = 0; i < _currentGetCar.exhausts.Length; i++)
            {
                Destroy(_currentGetCar.exhausts[i].gameObject);
            }
            _currentGetCar.exhausts = new ParticleSystem[0];

            _currentGetCar.myTransform.parent = carCenter;
            // Starting at zero scale lets Update grow the car into view.
            _currentGetCar.myTransform.localScale = Vector3.zero;
            _currentGetCar.myTransform.localPosition = Vector3.zero;
            _currentGetCar.myTransform.localRotation = Quaternion.Euler(Vector3.zero);

            CarModel model = GlobalRes.Instance.GetCarModel(_currentGetCarId);
            if (model != null)
            {
                // name_EN is used as the localization key for the displayed name.
                lab_CarName.text = LanguageHelper.Instance.GetString(model.name_EN);
                setShowStarLevel(model.starLevel);
            }

            pan_Get.SetActive(true);

            // For a duplicate the name label is overwritten, and the debris is added later by the
            // spawned UIDebris through AddDebris, not here.
            if (GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(_currentGetCarId))
            {
                //已有车辆，转换为碎片
                lab_CarName.text = LanguageHelper.Instance.GetString("Has owend car exchange into 1 debris");
                GameObject.Instantiate(prefab_UIDebris).GetComponent<UIDebris>().Reset(this);
            }
            else
            {
                GameLocalDataHelper.Instance.data.ownedCarIDs.Add(_currentGetCarId);
            }

            // Gold is deducted only now, after the reveal. The buy handler checked the balance
            // when the button was pressed.
            GameLocalDataHelper.Instance.data.gold -= 300;
            // A single save stores both the new ownership and the gold change.
            GameLocalDataHelper.Instance.Save();

            onUpdateShowHandler();

            //统计金币使用
            RaldaZoAdsHelper.Instance.StatisticsGoldUse(300, 0);
        }

        /// <summary>
        /// NGUI onPress reports true on press and false on release, so this and the other handlers
        /// act on release.
        /// </summary>
        private void onCloseButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                if (onCloseHandler != null)
                    onCloseHandler();
            }
        }

        private void onBuyButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // The guide step advances on any buy press, even one that then fails for lack of
                // gold, and it is not saved here.
                if (GameLocalDataHelper.Instance.data.guid == 3)
                {
                    GameLocalDataHelper.Instance.data.guid = 4;
                }

                if (GameLocalDataHelper.Instance.data.gold >= 300)
                {
                    // Collects pool cars not yet owned; opening is refused when none remain, which
                    // also keeps randomCarId from running with every weight at 0.
                    List<int> notexistCarIds = new List<int>();
                    int[] ids = GlobalRes.Instance.GoldCarPoolModel.ids;
                    for (int i = 0; i < ids.Length; i++)
                    {
                        if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(ids[i]))
                        {
                            notexistCarIds.Add(ids[i]);
                        }
                    }

                    if (notexistCarIds.Count <= 0)
                    {
                        gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("YOU ALREADY HAVE ALL THE GOLD CARS"), null);
                    }
                    else
                    {
                        // Only the animation starts here; the draw and payment follow in
                        // OnOpenAnimationFinishedHandler.
                        pan_Main.SetActive(false);
                        ani_CarBox.Play("open");
                        
                        gbb.GetSoundManager.PlayEF(sound_CarBoxOpen, 1f, 1f);
                    }
                }
                else
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NOT ENOUGH GOLD"), null);
                }
            }
        }

        private void onContinueButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Makes the just-drawn car the selected car and saves it before the scene loads.
                GameLocalDataHelper.Instance.data.selectCarID = _currentGetCarId;
                GameLocalDataHelper.Instance.Save();

                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);

                GameMode.BaseGameMode.LoadSceneBySelect(false);
            }
        }

        private void onCarBoxButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                Reset();
            }
        }

        private void onPlusGoldButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Opens the shop straight on its gold tab.
                gbb.GetUIManager.OpenUI<UIShop>("UIShop").SwitchUI(UIShopOpenType.Gold);
            }
        }
    }
}
