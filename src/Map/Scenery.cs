/*
 * Makes a breakable, droppable piece of scenery. Awake caches the rigidbody and sets its centre of
 * mass. Entering a trigger tagged Boundary plays the optional drop effect and sound, then destroys
 * the object. When brokenForce is positive, a hard enough collision spawns the global broken
 * effect with this object's block colour, size, count and speed, plays the optional break sound
 * and destroys the object.
 */
using UnityEngine;
using Assets.Game.Scripts.Effect;

namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 场景
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    [AddComponentMenu("Game/Map/Scenery")]
    public class Scenery : ExtensionMonoBehaviour
    {
        public Vector3 centerOfMass = new Vector3(0, 0, 0);

        private Rigidbody _myRigidbody;

        public Rigidbody myRigidbody
        {
            get
            {
                return _myRigidbody;
            }
        }

        public float brokenForce; //破损力(就是场景刚体碰撞物之间的相对速度比较，当相对速度大于该力就会销毁)
        public Color blockColor; //块颜色
        public float blockSpeed; //块速度
        public float blockSize; //块大小
        public int blockCount; //块数量

        public AudioClip soundBroken;
        public AudioClip soundDropCollision;
        public GameObject effectDropCollision;


        void Awake()
        {
            _myRigidbody = this.GetComponent<Rigidbody>();
            // The centre of mass is in the rigidbody's local space, so the default zero vector
            // places it at the transform origin.
            _myRigidbody.centerOfMass = centerOfMass;
        }

        //与掉落碰撞体碰撞时
        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Boundary"))
            {
                //特效
                if (effectDropCollision != null)
                {
                    Instantiate(effectDropCollision, myRigidbody.position, Quaternion.identity);
                }
                //音效
                if (soundDropCollision != null)
                {
                    ELROREL.Core.gbb.GetSoundManager.PlayEF(soundDropCollision, ELROREL.Core.gbb.GetRandomPitch(0.2f), 1f);
                }

                Destroy(myGameObject);
            }
        }

        //才正常物体碰撞时
        void OnCollisionEnter(Collision col)
        {
            if (brokenForce > 0)
            {
                // brokenForce is compared with the squared relative speed. A value of 25 breaks
                // the object on impacts faster than 5 units per second, and a value of 0 or less
                // turns breaking off.
                if (col.relativeVelocity.sqrMagnitude > brokenForce)
                {
                    //销毁掉物体产生一个破损对象
                    Broken broken = Instantiate(GlobalRes.Instance.Effect_Broken, myRigidbody.position, Quaternion.identity).GetComponent<Broken>();
                    broken.blockSpeed = blockSpeed;
                    broken.Play(blockColor, blockSize, blockCount);

                    if (soundBroken != null)
                    {
                        ELROREL.Core.gbb.GetSoundManager.PlayEF(soundBroken, ELROREL.Core.gbb.GetRandomPitch(0.2f), 1f);
                    }
                    Destroy(myGameObject);
                }
            }
        }
    }
}
