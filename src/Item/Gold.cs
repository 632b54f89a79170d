/*
 * Moves a gold coin toward its player's rigidbody with a speed that grows by 20 per second, while
 * a decaying upward push gives a rising arc; within 1 unit it credits the gold through ItemManager
 * and destroys itself.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.GameMode;

namespace Assets.Game.Scripts.Item
{
    [AddComponentMenu("Game/Item/Gold")]
    public class Gold : ExtensionMonoBehaviour
    {
        [HideInInspector]
        public Player player;

        private Vector3 _position;
        /// <summary>
        /// Starts at 20 and gains 20 per second, so after one second the coin closes 40 units per
        /// second.
        /// </summary>
        public float speed = 20;
        /// <summary>
        /// Lift decays by 20 per second, so from 40 it stops adding height after about two seconds.
        /// </summary>
        public float upward = 40;

        #region Event

        private void FixedUpdate()
        {
            if (BaseGameMode.Instance.isPause) { return; }

            speed += Time.deltaTime * 20;

            _position = Vector3.MoveTowards(myTransform.position, player.myController.myRigidbody.position, speed * Time.deltaTime);

            if (upward > 0)
            {
                upward -= Time.deltaTime * 20;
                _position.y += upward * Time.deltaTime;
            }

            myTransform.position = _position;

            if (Vector3.Distance(myTransform.position, player.myController.myRigidbody.position) < 1)
            {
                ItemManager.Instance.GetGold(player, myTransform.position);
                Destroy(myGameObject);
            }
        }


        #endregion
    }
}
