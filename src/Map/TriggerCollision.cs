/*
 * Plays a collision sound and spawns a collision effect, each only when assigned. Callers pass
 * either a position or a controller, and for a controller its rigidbody position is used.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 碰撞,播放音效与特效
    /// </summary>
    [RequireComponent(typeof(Collider))]
    [AddComponentMenu("Game/Map/TriggerCollision")]
    public class TriggerCollision : MonoBehaviour
    {
        public AudioClip soundCollison;
        public GameObject effectCollison;
        public void CreateEffect(Controller controller)
        {
            // Forwards to the position overload, so both entry points share the same null checks.
            CreateEffect(controller.myRigidbody.position);
        }
        public void CreateEffect(Vector3 position)
        {
            if (soundCollison != null)
            {
                ELROREL.Core.gbb.GetSoundManager.PlayEF(soundCollison, ELROREL.Core.gbb.GetRandomPitch(0.2f), 1f);
            }
            
            //特效
            if (this.effectCollison != null)
            {
                Instantiate(effectCollison, position, Quaternion.identity);
            }
        }
    }
}
