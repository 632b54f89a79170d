/*
 * Explosion effect that plays its sound on creation, applies one explosion force at effectTime,
 * and destroys itself after lifeTime seconds. Only rigidbodies whose TNObject is owned locally are
 * pushed, so each client moves only its own objects.
 */
using UnityEngine;
using ELROREL.Core;
using TNet;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetBombEffect")]
	public class TNetBombEffect : ExtensionMonoBehaviour
	{
		public AudioClip EffectSound;

		public float lifeTime;
		
		public float effectTime;
		public float effectRadius;
		public float explosionForce;
		
		private float _timer;
		private bool _isBoom;
		
		private Rigidbody _tempRigidbody;
		private TNObject _tempTNObject;

		protected void Awake()
		{
			_timer = 0;
			_isBoom = false;
			gbb.GetSoundManager.PlayEF(EffectSound, 1, 1);
		}
		
		protected void FixedUpdate()
		{
			if (_timer >= lifeTime) {
				Destroy(myGameObject);
			} else {
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so timing follows
				// physics steps. With effectTime 0.5 and lifeTime 2, for example, the push comes
				// at about 0.5 seconds and the object is removed at about 2 seconds.
				_timer += Time.deltaTime;
				if (!_isBoom && _timer >= effectTime) {
					_isBoom = true;
					
					Collider[] cols = Physics.OverlapSphere(myTransform.position, effectRadius);
					if (cols != null) {
						for (int i = 0; i < cols.Length; i++) {
							_tempRigidbody = cols[i].attachedRigidbody;
							if (_tempRigidbody != null) {
								_tempTNObject = _tempRigidbody.gameObject.GetComponent<TNObject>();

								if (_tempTNObject != null && _tempTNObject.isMine) {
									_tempRigidbody.AddExplosionForce(explosionForce, myTransform.position, effectRadius);
								}
							}
						}
					}
				}
			}
		}
	}
}
