/*
 * Networked bomb that blinks its material highlight every 0.1 seconds. On the owning client it
 * explodes after lifeTime seconds, or is removed when it enters a Boundary collider. The explosion
 * goes through TNetBombManager.CreateTNetBombEffect, which spawns the blast locally and on the
 * other clients, before DestroySelf runs. Both timers stop while the game is paused.
 */
using UnityEngine;
using TNet;
using Assets.Game.Scripts.TNetGame.Game;
using ELROREL.Core;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.Map;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetBomb")]
	[RequireComponent(typeof(TNObject))]
	[RequireComponent(typeof(TNSyncRigidbody))]
	[RequireComponent(typeof(Collider))]
	[RequireComponent(typeof(Rigidbody))]
	public class TNetBomb : TNBehaviour
	{
		public const string KEY_OPEN_HIGH_LIT = "_OpenHighLit";

		private GameObject _myGameObject;
		private Rigidbody _myRigidbody;

		public Renderer bombRenderer;

		public float lifeTime;
		/// <summary>
		/// Advanced only on the owner while in a channel, so other clients never trigger the
		/// explosion themselves.
		/// </summary>
		private float _lifeTimer;

		private float _highLightTimer;

		public GameObject myGameObject
		{
			get {
				if (_myGameObject == null) {
					_myGameObject = gameObject;
				}
				
				return _myGameObject;
			}
		}

		public Rigidbody myRigidbody
		{
			get {
				if (_myRigidbody == null) {
					_myRigidbody = GetComponent<Rigidbody>();
				}
				
				return _myRigidbody; 
			}
		}
		
		protected void Awake()
		{
			_lifeTimer = 0;
			_highLightTimer = 0;
		}
		
		protected void Update()
		{
			if (!TNetGameManager.IsPause()) {
				if (_highLightTimer > 0.1f) {
					_highLightTimer = 0;
					// Reads the current value and writes the other of 0 and 1; Mathf.Approximately
					// tolerates float imprecision in the stored value.
					bombRenderer.material.SetFloat(KEY_OPEN_HIGH_LIT, Mathf.Approximately(bombRenderer.material.GetFloat(KEY_OPEN_HIGH_LIT), 1) ? 0 : 1);
				} else {
					_highLightTimer += Time.deltaTime;
				}

				if (TNManager.isInChannel && tno.isMine) {
					// With a lifeTime of 5, for example, the owner spawns the effect on the first
					// unpaused frame after 5 seconds have accumulated.
					if (_lifeTimer >= lifeTime) {
						TNetBombManager.CreateTNetBombEffect(myRigidbody.position);
						DestroySelf();
					} else {
						_lifeTimer += Time.deltaTime;
					}
				}
			}
		}
		
		protected void OnTriggerEnter(Collider col)
		{
			if (TNManager.isInChannel && tno.isMine && col.CompareTag("Boundary")) {
				TriggerCollision triggerCollision = col.GetComponent<TriggerCollision>();
				if (triggerCollision != null) {
					triggerCollision.CreateEffect(myRigidbody.position);
				}

				DestroySelf();
			}
		}

		protected void OnDestroy()
		{
			// The material copy that the blinking made goes with the bomb.
			Destroy(bombRenderer.material);
		}
	}
}
