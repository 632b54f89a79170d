/*
 * Runs a falling bomb that flashes until its lifetime ends, then spawns its explosion effect and
 * removes itself. It is destroyed with no explosion if the match leaves RunGame or it touches a
 * Boundary trigger. Flashing toggles a shader float on the renderer's material.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Map.BombObject
{
    [AddComponentMenu("Game/Map/BombObject/Bomb")]
    public class Bomb : ExtensionMonoBehaviour
    {
        #region Const

        /// <summary>
        /// Shader float toggled between 0 and 1 to flash the highlight.
        /// </summary>
        public const string KEY_OPEN_HIGH_LIT = "_OpenHighLit";
        #endregion

        public Renderer bombRenderer;

        public GameObject bombEffect;

        public float lifeTime;

        private float _timer;
        private float _flashTimer;

        #region Event

        private void Awake()
        {
            _timer = 0;
            _flashTimer = 0;
        }

        private void Update()
        {
            // This check comes before the pause check, so the bomb is also removed when the flow
            // changes during a pause.
            if (BaseGameMode.Instance.flow != GameFlow.RunGame)
            {
                Destroy(myGameObject);
                return;
            }

            if (BaseGameMode.Instance.isPause) { return; }

            if (_timer < lifeTime)
            {
                _timer += Time.deltaTime;

                if (_flashTimer > 0.1f)
                {
                    _flashTimer = 0;
                    // Mathf.Approximately reads the current value so the flag alternates about
                    // every 0.1 seconds, assuming it starts at 0 or 1.
                    bombRenderer.material.SetFloat(KEY_OPEN_HIGH_LIT, Mathf.Approximately(bombRenderer.material.GetFloat(KEY_OPEN_HIGH_LIT), 1) ? 0 : 1);
                }
                else
                {
                    _flashTimer += Time.deltaTime;
                }
            }
            else
            {
                Instantiate(bombEffect, myTransform.position, Quaternion.identity);
                Destroy(myGameObject);
            }
        }

        /// <summary>
        /// Leaving via the Boundary trigger removes the bomb without spawning the explosion.
        /// </summary>
        private void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Boundary"))
            {
                Destroy(myGameObject);
            }
        }

        private void OnDestroy()
        {
            // The material copy that the flashing made goes with the bomb.
            Destroy(bombRenderer.material);
        }
        #endregion
    }
}
