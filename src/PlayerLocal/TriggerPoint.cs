/*
 * Trigger collider on a player that keeps the player's on-ground and out-of-bounds flags in step
 * with physics contacts. Entering a Boundary-tagged collider marks the player out of bounds and
 * spawns that boundary's effect. Touching a collider tagged Ground, Player or MapObject sets
 * on-ground, and adds an impact effect and sound when falling faster than 4 units per second. Exit
 * clears the flag, and Stay sets it again on the next step if another matching collider is still
 * touched.
 */
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.PlayerLocal
{
	[RequireComponent(typeof(Collider))]
	[AddComponentMenu("Game/PlayerLocal/TriggerPoint")]
	public class TriggerPoint : ExtensionMonoBehaviour
	{
		private Player _player;

		/// <summary>
		/// Found lazily through the collider's attached rigidbody, so the collider must belong to a
		/// rigidbody whose object has a Player component.
		/// </summary>
		public Player player
		{
			get {
				if (_player == null) {
					_player = GetComponent<Collider>().attachedRigidbody.GetComponent<Player>();
				}
				
				return _player;
			}
		}
		
		protected void OnTriggerEnter(Collider col)
		{
			if (col.CompareTag("Boundary")) {
				Map.TriggerCollision tmpTriggerCollision = col.GetComponent<Map.TriggerCollision>();
				if (tmpTriggerCollision != null) {
					tmpTriggerCollision.CreateEffect(player.myController.myRigidbody.position);
				}

				player.isOutTheBoundary = true;
			} else if (!player.GetIsOnTheGround()) {
				if (col.CompareTag("Ground") || col.CompareTag("Player") || col.CompareTag("MapObject")) {
					player.SetIsOnTheGround(true);

					if (player.myController.myRigidbody.velocity.y < -4) {
						Instantiate(GlobalRes.Instance.Effect_HitGround, player.myController.myRigidbody.position, Quaternion.identity);
						gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_HitGround, gbb.GetRandomPitch(0.2f), 1);
					}

				}
			}
		}
		
		protected void OnTriggerStay(Collider col)
		{
			if (!player.GetIsOnTheGround()) {
				if (col.CompareTag("Ground") || col.CompareTag("Player") || col.CompareTag("MapObject")) {
					player.SetIsOnTheGround(true);
				}
			}
		}
		
		protected void OnTriggerExit(Collider col)
		{
			if (player.GetIsOnTheGround()) {
				if (col.CompareTag("Ground") || col.CompareTag("Player") || col.CompareTag("MapObject")) {
					player.SetIsOnTheGround(false);
				}
			}
		}
	}
}
