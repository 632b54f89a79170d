using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// A piece of food from the FoodManager's pool: a player touching it grows by sizeScore, and
    /// the food hides and goes back to the pool until a refill places it again.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    [AddComponentMenu("Game/Item/Food")]
    public class Food : ExtensionMonoBehaviour
    {
        /// <summary>
        /// Size points a player gets for eating this food (50 make one size level).
        /// </summary>
        public int sizeScore;

        /// <summary>
        /// The manager that pools this food; set when the manager creates it.
        /// </summary>
        [HideInInspector]
        public FoodManager foodManager;

        #region Event

        private void OnTriggerEnter(Collider col)
        {
            checkEat(col);
        }

        private void OnTriggerStay(Collider col)
        {
            // Food that a player was already touching while the game was paused is eaten once it
            // runs.
            checkEat(col);
        }

        #endregion

        #region Main Method

        private void checkEat(Collider col)
        {
            if (BaseGameMode.IsPause()) { return; }

            Player p = Player.GetPlayerFromCollider(col);
            if (p == null || p.IsDeath()) { return; }

            p.AddSizeScore(sizeScore);
            disappear();
        }

        /// <summary>
        /// Places the food and shows it.
        /// </summary>
        public void Appear(Vector3 position, Quaternion rotation)
        {
            myTransform.position = position;
            myTransform.rotation = rotation;
            myGameObject.SetActive(true);
        }

        private void disappear()
        {
            myGameObject.SetActive(false);
            foodManager.ReturnFood(this);
        }

        #endregion
    }
}
