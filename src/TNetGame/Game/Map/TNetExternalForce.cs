/*
 * Pushes locally owned networked rigidbodies inside its trigger with a fixed world-space force.
 * With isConstant set, the force applies on every physics step while they stay; otherwise it
 * applies once on entry. Colliders without a rigidbody or a TNObject, or owned by another client,
 * are skipped.
 */
using UnityEngine;
using TNet;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetExternalForce")]
	public class TNetExternalForce : ExtensionMonoBehaviour
	{
		public bool isConstant = true;
		
		public Vector3 force = new Vector3(0, 0, 0);
		
		private Rigidbody _tempRigidbody;
		private TNObject _tempTNObject;
		
		protected void OnTriggerEnter(Collider col)
		{
			if (!isConstant) {
				addExternalForce(col);
			}
		}
		
		protected void OnTriggerStay(Collider col)
		{
			if (isConstant) {
				addExternalForce(col);
			}
		}
		
		private void addExternalForce(Collider col)
		{
			_tempRigidbody = col.attachedRigidbody;
			if (_tempRigidbody == null)
				return;

			_tempTNObject = _tempRigidbody.gameObject.GetComponent<TNObject>();
			if (_tempTNObject == null || !_tempTNObject.isMine) 
				return;

			//拥有刚体，有网络对象且是自己的
			_tempRigidbody.AddForce(force);
		}
	}
}
