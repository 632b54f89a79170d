/*
 * Fan object spawned by FanBuff. It snaps to its owner's hang point each frame. Through its
 * trigger it pushes every other player, and any other rigidbody inside, along its forward
 * direction, strongest close to the fan.
 */
using UnityEngine;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    [AddComponentMenu("Game/PlayerLocal/Buff/FanEntity")]
    public class FanEntity : ExtensionMonoBehaviour
    {
        public float force;
        public float maxForceDistance;
        public BuffBase buff;

        Rigidbody _tempRigidbody;

        protected void Update()
        {
            // Without a linked buff or owner, the fan destroys itself.
            if (buff != null && buff.player != null)
            {
                myTransform.position = buff.player.myController.itemHangPoint.position;
                myTransform.rotation = buff.player.myController.itemHangPoint.rotation;
            }
            else
            {
                GameObject.Destroy(myGameObject);
            }
        }
        protected void OnTriggerStay(Collider col)
        {
            Player other = Player.GetPlayerFromCollider(col);
            if(other != null)
            {
                if (other != buff.player)
                {
                    // Records the fan's owner on the pushed player through SetLastCollisionPlayer
                    // before the force is applied.
                    other.SetLastCollisionPlayer(buff.player,3f);
                    other.myController.myRigidbody.AddForce(getFanForce(other.myController.myRigidbody.position));
                }
            }
           else
            {
                _tempRigidbody = col.attachedRigidbody;
                if (_tempRigidbody != null)
                {
                    _tempRigidbody.AddForce(getFanForce(_tempRigidbody.position));
                }
            }

        }

        Vector3 getFanForce(Vector3 position)
        {
            float distance = (position - this.myTransform.position).magnitude;
            // Linear falloff clamped to 0 to 1. With maxForceDistance 4, a body 1 unit away gets
            // 0.75 of force, and one 4 or more units away gets none.
            float ratio = (maxForceDistance - distance) / maxForceDistance;
            ratio = ratio < 0 ? 0 : ratio > 1f ? 1f : ratio;
            return myTransform.forward * force * ratio;
        }

    }
}
