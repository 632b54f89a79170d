using UnityEngine;

namespace Assets.Game.Scripts.Effect
{
    /// <summary>
    /// The big collision effect: car parts that take the colour of one of the two cars and are
    /// removed after lifeTime.
    /// </summary>
    [AddComponentMenu("Game/Effect/CarPart")]
    public class CarPart : ExtensionMonoBehaviour
    {
        public Renderer[] partRenderers;
        public float lifeTime = 2f;

        private float _timer;

        #region Event

        private void Update()
        {
            if (_timer >= lifeTime)
            {
                Destroy(myGameObject);
            }
            else
            {
                _timer += Time.deltaTime;
            }
        }

        #endregion

        #region Main Method

        /// <summary>
        /// Paints every part in the car's colour.
        /// </summary>
        public void SetColor(Color color)
        {
            for (int i = 0; i < partRenderers.Length; i++)
            {
                partRenderers[i].material.color = color;
            }
        }

        #endregion
    }
}
