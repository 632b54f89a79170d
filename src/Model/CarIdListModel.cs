/*
 * Stores a list of integer ids as an asset created from the editor menu, with no logic of its own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Game.Scripts.Model
{
    /// <summary>
    /// 伙伴ID列表
    /// </summary>
    [CreateAssetMenu(
        fileName = "New Car Id List Model",
        menuName = "Model/CarIdListModel")]
    public class CarIdListModel : ScriptableObject
    {
        public int[] ids;
    }
}
