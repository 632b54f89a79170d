/*
 * ScriptableObject asset, created from the Model menu, that pairs a game mode type and its English
 * name with the IDs of the maps it supports.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
namespace Assets.Game.Scripts.Model
{
    [CreateAssetMenu(fileName = "New Game Mode Model", menuName = "Model/GameModeModel")]
    public class GameModeModel : ScriptableObject
    {
        public GameModeType type;
        public string modeNameEN;
        /// <summary>
        /// 支持的地图ID
        /// </summary>
        public int[] supportMapIDs;
    }
}
