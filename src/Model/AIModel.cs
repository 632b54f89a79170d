using UnityEngine;

namespace Assets.Game.Scripts.Model
{

    /// <summary>
    /// AI模型
    /// </summary>
    [CreateAssetMenu(
        fileName = "New AI Model",
        menuName = "Model/AIModel")]
    public class AIModel : ScriptableObject
    {
        /// <summary>
        /// 重量，增加该变量是为了增加对象之间冲撞时的方向效果
        /// </summary>
        public float mass;

        /// <summary>
        /// 是否需要寻找道具
        /// </summary>
        public bool isNeedDiscoveryItem;
        /// <summary>
        /// 待机
        /// </summary>
        public float standbyMinTime;
        public float standbyMaxTime;

        /// <summary>
        /// 寻找时长
        /// </summary>
        public float seekMinTime;
        public float seekMaxTime;

        /// <summary>
        /// 追击时长
        /// </summary>
        public float crashMinTime;
        public float crashMaxTime;

        /// <summary>
        /// 逃离概率
        /// </summary>
        public float fleeProbability;
        /// <summary>
        /// 逃离时长
        /// </summary>
        public float fleeMinTime;
        public float fleeMaxTime;
    }
}
