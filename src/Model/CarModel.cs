/*
 * Holds one entry's data as an asset created from the editor menu: a numeric id, an English name,
 * star level, debris, a product id, a prefab and the path_TNet string, with no logic.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Model
{
    /// <summary>
    /// 伙伴对象
    /// </summary>
    [CreateAssetMenu(
        fileName = "New Car Model",
        menuName = "Model/CarModel")]
    /// <summary>
    /// 伙伴信息
    /// </summary>
    public class CarModel : ScriptableObject
    {
        public int id;
        public string name_EN; 
        public int starLevel; 
        public int debris; 
        public string productID; 
        public GameObject prefab;
        public string path_TNet;

    }
}
