/*
 * Moves the camera according to a mode: orbiting a center, following a player from a fixed high
 * angle, or closing in on a player. RotateAround and CloseObservation run in Update, while
 * FollowPlayer runs in FixedUpdate to match the rigidbody it tracks; None moves nothing.
 * SetCameraActiveMode only stores the mode. Shake tweens the child mainCamera's local position and
 * then zeros it, so the rig's own motion and the shake stay separate.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;
using DG.Tweening;
using UnityEngine.SocialPlatforms;

namespace Assets.Game.Scripts.Map
{
    [AddComponentMenu("Game/Map/CameraManager")]
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Interpolation rate per second: each step covers deltaTime times 5 of the remaining gap.
        /// </summary>
        public const float smooth = 5.0f;

        private GameObject _myGameObject;
        private Transform _myTransform;

        public Transform mainCamera;
        
        [HideInInspector]
        public Player player;

        [HideInInspector]
        public CameraActiveMode mode;
        public Vector3 center;
        public float rotateSpeed;

        /// <summary>
        /// Follow offset from the player's rigidbody, 25 units up and 15 back, paired with the
        /// 60-degree downward pitch of fixedAngle.
        /// </summary>
        public readonly Vector3 offsetPosition = new Vector3(0, 25, -15);
        public readonly Vector3 fixedAngle = new Vector3(60, 0, 0);
        /// <summary>
        /// Closer offset used by CloseObservation, 10 up and 6 back.
        /// </summary>
        public readonly Vector3 closeObservationOffsetPosition = new Vector3(0, 10, -6);

        /// <summary>
        /// Built once in Awake from fixedAngle and used as the follow rotation target.
        /// </summary>
        private Quaternion _fixedrotation;

        #region Property

        public GameObject myGameObject
        {
            get
            {
                return _myGameObject;
            }
        }

        public Transform myTransform
        {
            get
            {
                return _myTransform;
            }
        }

        #endregion

        #region Event

        private void Awake()
        {
            _myGameObject = gameObject;
            _myTransform = GetComponent<Transform>();

            _fixedrotation = Quaternion.Euler(fixedAngle);
        }

        private void Update()
        {
            switch (mode)
            {
                case CameraActiveMode.RotateAround:
                    rotateAround();
                    break;

                case CameraActiveMode.CloseObservation:
                    closeObservation();
                    break;
            }
        }

        private void FixedUpdate()
        {
            switch (mode)
            {
                case CameraActiveMode.FollowPlayer:
                    followPlayer();
                    break;
            }
        }
        #endregion

        #region Main Method

        private void rotateAround()
        {
            _myTransform.RotateAround(center, Vector3.up, rotateSpeed * Time.deltaTime);
        }

        private Vector3 _targetPosition;
        private float _t;
        /// <summary>
        /// Skips while the player's controller object is inactive, so the camera holds still.
        /// Example: with a 0.02 step, t is 0.1, closing 10 percent of the gap each step.
        /// </summary>
        private void followPlayer()
        {
            if (player != null && player.myController.myGameObject.activeSelf)
            {
                _targetPosition = player.myController.myRigidbody.position + offsetPosition;
                _t = Time.deltaTime * smooth;
                _myTransform.position = Vector3.Lerp(_myTransform.position, _targetPosition, _t);
                _myTransform.rotation = Quaternion.Lerp(_myTransform.rotation, _fixedrotation, _t);
            }
        }

        private void closeObservation()
        {
            if (player != null)
            {
                _targetPosition = player.myController.myTransform.position + closeObservationOffsetPosition;
                // Unscaled time keeps this mode moving when Time.timeScale is slowed or zero.
                _t = Time.unscaledDeltaTime * smooth;
                _myTransform.position = Vector3.Lerp(_myTransform.position, _targetPosition, _t);
                // Rotation eases toward looking straight at the player rather than the fixed
                // pitch.
                _myTransform.rotation = Quaternion.Lerp(_myTransform.rotation, Quaternion.LookRotation(player.myController.myTransform.position - _myTransform.position), _t);
            }
        }


        public void SetCameraActiveMode(CameraActiveMode mode)
        {
            this.mode = mode;
            switch (mode)
            {
                case CameraActiveMode.None:
                    break;
                case CameraActiveMode.RotateAround:
                    break;
                case CameraActiveMode.FollowPlayer:
                    break;

                case CameraActiveMode.CloseObservation:
                    break;
            }
        }


        #region Shake

        public void Shake(float duration = 0.6F)
        {
            // A shake is skipped while mainCamera already has an active tween, so calls do not
            // stack.
            if (!DOTween.IsTweening(mainCamera))
            {
                // Strength 1 and vibrato 10; on completion the local position is zeroed so the
                // camera returns exactly to the rig.
                mainCamera.DOShakePosition(duration, 1, 10).OnComplete(() => { mainCamera.localPosition = Vector3.zero; });
            }
        }

        #endregion
        #endregion
    }
}
