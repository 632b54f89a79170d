/*
 * Shows a reward popup for a newly obtained car, with a spinning 3D preview of that car. `Show`
 * builds the preview from the car's gameplay prefab. It strips physics, collision, effects and
 * exhausts from the copy and parents it at `showPosition` with zero scale. `Update` then grows the
 * preview to full size and rotates it. Clicking anywhere on the popup closes it. `Init` must run
 * before `Show` so the tween resets and the click handler is registered.
 */
using ELROREL.Core;
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.Model;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGetCar")]
    public class UIGetCar : UIBase
    {
        public AudioSource myAudioSource;
        public ParticleSystem myParticleSystem;
        public UIPlayTween myPlayTween;
        public UILabel lab_Name;
        /// <summary>
        /// Growth rate per second on each axis, added to the preview's local scale until x reaches
        /// 1. For example, (2,2,2) reaches full size in 0.5 s.
        /// </summary>
        public Vector3 scale;
        /// <summary>
        /// Spin speed in degrees per second around the local Y axis. The preview keeps spinning for
        /// as long as the popup exists.
        /// </summary>
        public float rotate;
        public Transform showPosition;

        /// <summary>
        /// The current preview instance. `Show` replaces it, and `Update` animates it only while it
        /// is non-null.
        /// </summary>
        private Controller _car;

        public override void Init()
        {
            myPlayTween.resetOnPlay = true;

            UIEventListener.Get(myGameObject).onClick += onClickHandler;
        }

        public override void Reset()
        {
        }

        public override void Dispose()
        {
            UIEventListener.Get(myGameObject).onClick -= onClickHandler;
        }

        void Update()
        {
            if (_car != null)
            {
                // Growth is driven by the x component only. When it passes 1, all three axes snap
                // to one. For example, at x=0.98 plus 0.032 the result is 1.012, which is clamped
                // to (1,1,1).
                if (_car.myTransform.localScale.x < 1)
                {
                    _car.myTransform.localScale += scale * Time.deltaTime;
                    if (_car.myTransform.localScale.x > 1)
                    {
                        _car.myTransform.localScale = Vector3.one;
                    }
                }
                _car.myTransform.Rotate(new Vector3(0, rotate * Time.deltaTime, 0));
            }
        }

        public void Show(CarModel model)
        {
            lab_Name.text = LanguageHelper.Instance.GetString(model.name_EN);

            // Any earlier preview is destroyed first, so repeated `Show` calls leave only one car
            // on display.
            if (_car != null)
            {
                GameObject.Destroy(_car.myGameObject);
            }
            _car = GameObject.Instantiate(GlobalRes.Instance.GetCarModel(model.id).prefab).GetComponent<Controller>();
            UIManager.SetGameObjectLayer(_car.myTransform, LayerMask.NameToLayer("NGUITop"));
            // Kinematic, gravity-free and with its collider disabled, the copy stays where it is
            // placed and does not interact with other physics.
            _car.myRigidbody.useGravity = false;
            _car.myRigidbody.isKinematic = true;
            _car.GetComponent<Collider>().enabled = false;
            Transform t = _car.myTransform.Find("collision");
            if (t != null)
            {
                GameObject.Destroy(t.gameObject);
            }
            t = _car.myTransform.Find("effect");
            if (t != null)
            {
                GameObject.Destroy(t.gameObject);
            }
            // Unlike "collision" and "effect", this child is looked up without a null check, so
            // every car prefab shown here must contain it.
            GameObject.Destroy(_car.myTransform.Find("triggerpoint").gameObject);
            for (int i = 0; i < _car.exhausts.Length; i++)
            {
                GameObject.Destroy(_car.exhausts[i].gameObject);
            }
            // The array is emptied after the exhaust objects are destroyed, so later code that
            // loops over `exhausts` sees no destroyed entries.
            _car.exhausts = new ParticleSystem[0];
            _car.myTransform.parent = showPosition;
            // Starting at zero scale lets `Update` animate the car growing in.
            _car.myTransform.localScale = Vector3.zero;
            _car.myTransform.localPosition = Vector3.zero;
            _car.myTransform.localRotation = Quaternion.Euler(Vector3.zero);

            myAudioSource.Play();
            myParticleSystem.Play();
            myPlayTween.Play(true);
        }

        void onClickHandler(GameObject go)
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
        }
    }
}
