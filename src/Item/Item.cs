/*
 * Marks the one pickup item on the map: it registers itself with ItemManager on Awake, which stops
 * further spawns, and when a player touches it, it gives that player a random effect and clears
 * the registration so spawning can resume.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Item
{
    [AddComponentMenu("Game/Item/Item")]
    [RequireComponent(typeof(Collider))]
    public class Item : ExtensionMonoBehaviour
    {

        #region Event

        private void Awake()
        {
            ItemManager.Instance.item = this;
        }

        private void OnTriggerEnter(Collider col)
        {
            Player p = Player.GetPlayerFromCollider(col);
            if (p == null) { return; }
            
            // Disabling the collider first keeps a second overlapping trigger from granting the
            // item twice before Destroy takes effect.
            this.GetComponent<Collider>().enabled = false;
            Destroy(myGameObject);
            ItemManager.Instance.GetItem(p);
            ItemManager.Instance.item = null;
        }
        #endregion
    }
}
