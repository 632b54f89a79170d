/*
 * Shows an arrow on a player's car only while the game is unpaused and that player is on the
 * ground.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal
{
    [AddComponentMenu("Game/PlayerLocal/DirectionArrow")]
    public class DirectionArrow : ExtensionMonoBehaviour
    {

        public GameObject arrow;
        public Player player;

        protected void Update()
        {
            if (player == null)
                return;
            if (!Player.GameIsPause() && player.GetIsOnTheGround())
                arrow.SetActive(true);
            else
                arrow.SetActive(false);

        }

        public void SetPlayer(Player player)
        {
            this.player = player;
            // Parenting to the car and resetting local values makes the arrow ride at the car's
            // origin, scaled with it.
            myTransform.SetParent(player.myController.myTransform);
            myTransform.localScale = Vector3.one;
            myTransform.localPosition = Vector3.zero;
            myTransform.localRotation = Quaternion.identity;
        }
    }
}
