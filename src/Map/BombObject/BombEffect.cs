/*
 * Plays the explosion sound on spawn, applies one radial push to every rigidbody within
 * effectRadius once effectTime has passed, and destroys itself after lifeTime. It ignores the game
 * pause. The push happens only if effectTime is reached before the timer reaches lifeTime.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;

namespace Assets.Game.Scripts.Map.BombObject
{
    [AddComponentMenu("Game/Map/BombObject/BombEffect")]
    public class BombEffect : ExtensionMonoBehaviour
    {
        public AudioClip EffectSound;

        public float lifeTime;
        public float effectTime;
        public float effectRadius;
        public float explosionForce;

        private float _timer;
        private bool _isBoom;

        #region Event

        private void Awake()
        {
            _timer = 0;
            _isBoom = false;
            gbb.GetSoundManager.PlayEF(EffectSound);
        }

        private void FixedUpdate()
        {
            if (_timer >= lifeTime)
            {
                Destroy(myGameObject);
            }
            else
            {
                _timer += Time.deltaTime;
                // The _isBoom flag keeps the force to a single physics step.
                if (!_isBoom && _timer >= effectTime)
                {
                    _isBoom = true;
                    Collider[] cols = Physics.OverlapSphere(myTransform.position, effectRadius);
                    if (cols != null)
                    {
                        for (int i = 0; i < cols.Length; i++)
                        {
                            if (cols[i].attachedRigidbody != null)
                            {
                                // AddExplosionForce fades with distance over effectRadius, so
                                // bodies near the center are pushed hardest.
                                cols[i].attachedRigidbody.AddExplosionForce(explosionForce, myTransform.position, effectRadius);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
