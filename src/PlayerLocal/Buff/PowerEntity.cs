/*
 * Visual object made by PowerBuff; it copies its owner's rigidbody position and rotation each
 * frame and destroys itself when its buff or owner is missing.
 */
using UnityEngine;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    [AddComponentMenu("Game/PlayerLocal/Buff/PowerEntity")]
    public class PowerEntity : ExtensionMonoBehaviour
    {
        public BuffBase buff;

        protected void Update()
        {
            if (buff != null && buff.player != null)
            {
                myTransform.position = buff.player.myController.myRigidbody.position;
                myTransform.rotation = buff.player.myController.myRigidbody.rotation;
            }
            else
            {
                GameObject.Destroy(myGameObject);
            }
        }
    }

}
