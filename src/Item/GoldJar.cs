/*
 * Holds a gold jar on a player for up to 20 seconds of unpaused time, destroying it early if the
 * player is gone. Each CreateGold call scatters five Gold coins, which fly to that player, and
 * shortens the jar's remaining life by 2 seconds.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Item
{
    [AddComponentMenu("Game/Item/GoldJar")]
    public class GoldJar : ExtensionMonoBehaviour
    {
        [HideInInspector]
        public Player player;

        /// <summary>
        /// Unpaused seconds alive; the jar is destroyed once this passes 20.
        /// </summary>
        private float _lifeTimer;

        #region Event

        private void Awake()
        {
            _lifeTimer = 0;
        }

        private void FixedUpdate()
        {
            if (BaseGameMode.Instance.isPause) { return; }

            if (player == null)
            {
                Destroy(myGameObject);
                return;
            }

            if (_lifeTimer > 20)
            {
                Destroy(myGameObject);
            }
            else
            {
                _lifeTimer += Time.deltaTime;
            }
        }
        #endregion

        #region Public Method

        public void CreateGold(Player player)
        {
            Vector3 firstPosition = myTransform.position;
            // Coins are laid in a row stepping 1.6 units along the direction from the player's
            // rigidbody to the jar, each then jittered by up to 1 unit per axis.
            Vector3 span = (myTransform.position - player.myController.myRigidbody.position).normalized * 1.6f;
            Vector3 position = Vector3.zero;
            for (int i = 0; i < 5; i++)
            {
                position = firstPosition + span * i;
                position += new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                var go = Instantiate(GlobalRes.Instance.Prefab_Gold, position, Quaternion.identity);
                go.GetComponent<Gold>().player = player;
            }

            // Each burst takes 2 seconds off the 20-second lifetime, so ten bursts use it up on
            // their own.
            _lifeTimer += 2;
        }
        #endregion

    }
}
