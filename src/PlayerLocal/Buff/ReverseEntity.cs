/*
 * Object made by ReverseBuff; each frame it follows its owner's rigidbody position but not its
 * rotation, and it destroys itself once its buff or owner is gone.
 */
using UnityEngine;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    [AddComponentMenu("Game/PlayerLocal/Buff/ReverseEntity")]
    public class ReverseEntity : ExtensionMonoBehaviour
    {
        public BuffBase buff;

        protected void Update()
        {
            if (buff != null && buff.player != null)
            {
                myTransform.position = buff.player.myController.myRigidbody.position;
            }
            else
            {
                GameObject.Destroy(myGameObject);
            }
        }
    }

}
