/*
 * Ice object made by FrozenBuff; it copies its owner's rigidbody position and rotation every frame
 * and destroys itself when its buff or owner is missing.
 */
using UnityEngine;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    [AddComponentMenu("Game/PlayerLocal/Buff/FrozenEntity")]
    public class FrozenEntity : ExtensionMonoBehaviour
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
