using UnityEngine;
namespace Assets.Game.Scripts.Model
{
    /// <summary>
    /// Data asset for one map; id is the value that GameModeModel.supportMapIDs refers to, so
    /// changing it breaks those lists.
    /// </summary>
    [CreateAssetMenu(fileName = "New Map Model", menuName = "Model/MapModel")]
    public class MapModel : ScriptableObject
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public int id;
        /// <summary>
        /// 地图名称 英文
        /// </summary>
        public string name_EN;

        /// <summary>
        /// 场景名称
        /// </summary>
        public string sceneName;
        
        /// <summary>
        /// 频道ID
        /// </summary>
        public int channelID;
        /// <summary>
        /// 联机场景名称
        /// </summary>
        public string tnetSceneName;
    }
}
