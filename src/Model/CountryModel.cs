using UnityEngine;
namespace Assets.Game.Scripts.Model
{
    /// <summary>
    /// Data asset created from the editor menu; weight is stored as an int with no range check
    /// here.
    /// </summary>
    [CreateAssetMenu(fileName = "New Country Model", menuName = "Model/CountryModel")]
    public class CountryModel : ScriptableObject
    {
        /// <summary>
        /// 三位国际码
        /// </summary>
        public string abbreviation;
        /// <summary>
        /// 权重
        /// </summary>
        public int weight;
        /// <summary>
        /// 注释字段,说明用的(语言)
        /// </summary>
        public string language;
    }
}
