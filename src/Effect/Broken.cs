using UnityEngine;

namespace Assets.Game.Scripts.Effect
{
    /// <summary>
    /// What a broken piece of scenery leaves: Play throws count blocks of the given size and colour
    /// apart from the effect's position, and the effect removes itself, blocks and all, after
    /// lifeTime.
    /// </summary>
    [AddComponentMenu("Game/Effect/Broken")]
    public class Broken : ExtensionMonoBehaviour
    {
        /// <summary>
        /// One block: a Rigidbody and a Renderer on one object.
        /// </summary>
        public GameObject prefab_Block;
        public float blockSpeed = 5f;
        public float lifeTime = 3f;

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

        public void Play(Color color, float size, int count)
        {
            _timer = 0;
            for (int i = 0; i < count; i++)
            {
                // Blocks start around the centre and fly outwards and upwards.
                Vector3 direction = (Random.insideUnitSphere + Vector3.up).normalized;
                GameObject block = Instantiate(prefab_Block, myTransform.position + direction * size, Quaternion.identity);
                block.transform.SetParent(myTransform, true);
                block.transform.localScale = Vector3.one * size;
                block.GetComponent<Renderer>().material.color = color;
                block.GetComponent<Rigidbody>().velocity = direction * blockSpeed;
            }
        }

        #endregion
    }
}
