/*
 * Sets up a map scene and answers spawn-point queries. Outside debug mode, Awake matches the audio
 * listener volume and the quality level to the saved settings, sums the player spawn weights and
 * then has the game mode created for this map. The lookups pick player spawn points by index,
 * uniformly or by weight, and item spawn points by index, falling back to the first entry for an
 * out-of-range index.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 地图根管理
    /// </summary>
    [AddComponentMenu("Game/Map/MapManager")]
    public class MapManager : MonoBehaviour
    {
        public BrushPoint[] brushPlayerPoints = new BrushPoint[4];
        public Vector3[] brushItemPoints = new Vector3[4];

        /// <summary>
        /// A squared distance limit: 1,000,000 corresponds to 1,000 units.
        /// </summary>
        public const float SQR_MAX_BOUNDARY = 1000000F;

        public bool isDebug;

        public CameraManager cameraManager;
        public GameObject gems;
        public GameObject flag;
        public Vector3 centerPosition;

        //随机权重
        public int totalWeight;

        protected void Awake()
        {
            if (!isDebug)
            {
                //声音
                if (AudioListener.volume > 0 && !Data.GameLocalDataHelper.Instance.data.isEnableListener)
                {
                    // Volume is changed only when it disagrees with the saved listener setting, so
                    // a non-zero volume other than 1 is kept while sound is enabled.
                    AudioListener.volume = 0;
                }
                else if (Mathf.Approximately(AudioListener.volume, 0) && Data.GameLocalDataHelper.Instance.data.isEnableListener)
                {
                    AudioListener.volume = 1;
                }
                //阴影
                if (QualitySettings.names.Length == 2)
                {
                    //开启
                    if (QualitySettings.GetQualityLevel() == 0 && Data.GameLocalDataHelper.Instance.data.isEnableShadow)
                    {
                        // This runs only when exactly two quality levels exist. Level 0 is raised
                        // when shadows are enabled and level 1 is lowered when they are disabled,
                        // so the two levels act as shadows off and on.
                        QualitySettings.IncreaseLevel();
                    }
                    //关闭
                    else if (QualitySettings.GetQualityLevel() == 1 && !Data.GameLocalDataHelper.Instance.data.isEnableShadow)
                    {
                        QualitySettings.DecreaseLevel();
                    }
                }
                // The total is rebuilt before the game mode is created and is what the weighted
                // pick rolls against; in debug mode it keeps its serialized value.
                totalWeight = 0;
                for (int i = 0; i < brushPlayerPoints.Length; i++)
                {
                    totalWeight += brushPlayerPoints[i].weight;
                }

                BaseGameMode.CreateGameModeBySelect(this);
            }
        }

        /// <summary>
        /// 根据下标获取出生点
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public BrushPoint GetPlayerBrushPointByIndex(int index)
        {
            if (index < 0 || index >= brushPlayerPoints.Length)
            {
                // Example: with four points, index 4 or -1 returns the first point instead of
                // throwing.
                return brushPlayerPoints[0];
            }
            return brushPlayerPoints[index];
        }
        /// <summary>
        /// 获取随机出生点
        /// </summary>
        /// <returns></returns>
        public BrushPoint RandomGetPlayerBrushPointByIndex()
        {
            // Integer Random.Range excludes the upper bound, so each index from 0 to Length-1 is
            // equally likely.
            return brushPlayerPoints[Random.Range(0, brushPlayerPoints.Length)];
        }

        /// <summary>
        /// 根据权重获取随机出生点
        /// </summary>
        /// <returns></returns>
        public BrushPoint RandomGetPlayerBrushPointByWeight()
        {
            // The roll runs from 0 to totalWeight minus 1. With weights 1 and 3, roll 0 picks the
            // first point and rolls 1 to 3 pick the second; a point of weight 0 is never picked.
            int roll = Random.Range(0, totalWeight);
            int sumWeight = 0;
            for (int i = 0; i < brushPlayerPoints.Length; i++)
            {
                sumWeight += brushPlayerPoints[i].weight;
                if (roll < sumWeight)
                {
                    return brushPlayerPoints[i];
                }
            }
            // Reached when no running sum exceeds the roll, for example when every weight is zero:
            // Random.Range(0, 0) returns 0 and the first point is used.
            return brushPlayerPoints[0];
        }
        /// <summary>
        /// 根据下标获取道具出生点
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Vector3 GetItemBrushPointByIndex(int index)
        {
            if (index < 0 || index >= brushItemPoints.Length)
            {
                return brushItemPoints[0];
            }
            return brushItemPoints[index];
        }
    }
}
