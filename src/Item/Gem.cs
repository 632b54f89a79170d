/*
 * Drives a gem that sits at its spawn point until a player touches it, then flies to that player,
 * pays out score and respawns later. Touching disables the collider and stores the player as
 * target; Update moves the gem toward the target each unpaused frame and, once within 0.2 units,
 * credits the score and hides the gem. While hidden, a timer counts up to a random 6 to 18 second
 * delay before the gem reappears at its original position.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Item
{
    [AddComponentMenu("Game/Item/Gem")]
    [RequireComponent(typeof(Collider))]
    public class Gem : ExtensionMonoBehaviour
    {
        public int score;
        public Collider gemCollider;
        public GameObject gemRenderer;
        public float speed;

        /// <summary>
        /// Spawn position captured in Awake; each reappearance snaps back here.
        /// </summary>
        private Vector3 _position;
        private bool _isTargetGet;
        private Player _target;
        private float _timer;
        /// <summary>
        /// Respawn delay rolled by resetTimer; it starts at 0, so a gem whose renderer begins
        /// inactive shows on the first unpaused frame.
        /// </summary>
        private float _duration;

        #region Event

        private void Awake()
        {
            _position = myTransform.position;
        }

        private void Update()
        {
            if (BaseGameMode.IsPause()) { return; }

            if (gemRenderer.activeSelf)
            {
                if (_isTargetGet)
                {
                    if(_target != null)
                    {
                        myTransform.position = Vector3.MoveTowards(myTransform.position, _target.myController.myTransform.position, speed * Time.deltaTime);

                        // A squared distance of 0.04 means within 0.2 units of the target.
                        if ((_target.myController.myTransform.position - myTransform.position).sqrMagnitude <= 0.04f)
                        {
                            // Only players not flagged as computer get score, and only during
                            // RunGame; the gem hides in every case.
                            if (!_target.isComputer)
                            {
                                if(BaseGameMode.Instance != null && BaseGameMode.Instance.flow == GameFlow.RunGame)
                                {
                                    ItemManager.Instance.GetGem(_target, score);
                                }
                            }

                            hideGem();
                        }
                    }
                    else
                    {
                        // If the target was destroyed mid-flight, the gem just hides and starts
                        // its respawn timer.
                        hideGem();
                    }


                }
            }
            else
            {
                if (_timer >= _duration)
                {
                    showGem();
                }
                else
                {
                    _timer += Time.deltaTime;
                }
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            Player p = Player.GetPlayerFromCollider(col);
            if (p == null) { return; }
            
            // Turning the collider off at once stops a second player from taking over the target
            // while the gem is flying.
            gemCollider.enabled = false;
            getTarget(p);
        }
        #endregion

        #region Main Method

        private void resetTimer()
        {
            _timer = 0;
            // The float overload of Random.Range, giving a delay anywhere from 6 to 18 seconds.
            _duration = UnityEngine.Random.Range(6f, 18f);
        }

        private void getTarget(Player target)
        {
            _isTargetGet = true;
            _target = target;
        }

        private void showGem()
        {
            gemCollider.enabled = true;
            gemRenderer.SetActive(true);
            myTransform.position = _position;
        }

        private void hideGem()
        {
            gemCollider.enabled = false;
            gemRenderer.SetActive(false);
            _isTargetGet = false;
            _target = null;
            resetTimer();
        }

        #endregion
    }
}
