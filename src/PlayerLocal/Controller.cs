/*
 * Sets up a vehicle body: Awake applies the inspector centerOfMass to the Rigidbody, and
 * properties switch exhaust emission and a highlight float on the car's material.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Collider))]
    [AddComponentMenu("Game/PlayerLocal/Controller")]
    public class Controller : ExtensionMonoBehaviour
    {
        public const string KEY_OPEN_HIGH_LIT = "_OpenHighLit";
        private Rigidbody _myRigidbody;

        public Rigidbody myRigidbody
        {
            get
            {
                // Cached after the first lookup; RequireComponent ensures one exists.
                if (_myRigidbody == null)
                {
                    _myRigidbody = GetComponent<Rigidbody>();
                }
                return _myRigidbody;
            }
        }

        public Transform itemHangPoint;
        public Vector3 centerOfMass = new Vector3(0, 0, 0);
        public Color mainColor;
        public ParticleSystem[] exhausts;
        public bool isExhaustsEmit
        {
            get
            {
                // True if any exhaust emits; false when all are off or the array is empty.
                for (int i = 0; i < exhausts.Length; i++)
                {
                    if (exhausts[i].emission.enabled)
                        return true;
                }
                return false;
            }
            set
            {
                for (int i = 0; i < exhausts.Length; i++)
                {
                    // The module is a struct whose setters write through to the particle system.
                    var emission = exhausts[i].emission;
                    emission.enabled = value;
                }
            }
        }

        public Animation carAnimation;
        public Renderer carRenderer;
        public bool openHighLit
        {
            get
            {
                // Accessing material makes a per-renderer instance; any value not near 1, such as
                // 0.5, reads as off.
                return Mathf.Approximately(carRenderer.material.GetFloat(KEY_OPEN_HIGH_LIT), 1f);
            }
            set
            {
                if (value)
                {
                    carRenderer.material.SetFloat(KEY_OPEN_HIGH_LIT, 1f);
                }
                else
                {
                    carRenderer.material.SetFloat(KEY_OPEN_HIGH_LIT, 0f);
                }
            }
        }
        //********************
        //FUNCTION
        //********************
        protected void Awake()
        {
            // Replaces the center Unity derives from colliders; the default zero means the local
            // origin.
            myRigidbody.centerOfMass = centerOfMass;
        }
    }
}
