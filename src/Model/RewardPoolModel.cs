/*
 * Asset holding a plain list of reward IDs, created from the Model menu.
 */
using UnityEngine;
namespace Assets.Game.Scripts.Model
{
    [CreateAssetMenu(fileName = "New Reward Pool Model", menuName = "Model/RewardPoolModel")]
    public class RewardPoolModel : ScriptableObject
    {
        public int[] ids;
    }
}
