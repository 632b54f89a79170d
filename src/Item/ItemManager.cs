/*
 * Manages pickups and rewards for a match: gold and gem payouts, the gold jar cycle, and spawning
 * and applying the single random item. Instance lazily adds the component to the game mode object
 * on first access. Update spawns an item at a free brush point every 30 seconds while none exists;
 * Item pickups call GetItem, which picks one of five effects. The gold jar uses a countdown:
 * CreateGoldJarCounter arms a flag every 4 to 11 calls, and the next CreateGoldJar consumes it.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using Assets.Game.Scripts.UI;
using Buff = Assets.Game.Scripts.PlayerLocal.Buff;

namespace Assets.Game.Scripts.Item
{
    public class ItemManager : MonoBehaviour
    {
        public const float BRUSH_ITEM_INTERVAL = 30;
        /// <summary>
        /// Global switch checked every frame before any item spawning.
        /// </summary>
        public static bool IsCanBrushItem = true;

        private static ItemManager _Instance;

        /// <summary>
        /// Set by the spawned Item on Awake and cleared on pickup; while non-null, no new item
        /// spawns.
        /// </summary>
        public Item item;
        private float _brushItemTimer;
        
        private bool _isCanCreateGoldJar;
        private int _createGoldJarCounter;

        /// <summary>
        /// Times of the last gold and gem effect, used to play effects and sounds at most once per
        /// 0.1 seconds.
        /// </summary>
        private float _getGoldTime;
        private float _getGemTime;

        #region Property

        public static ItemManager Instance
        {
            get
            {
                Regist();
                return _Instance;
            }
        }
    
        #endregion

        #region Event

        /// <summary>
        /// Creates the component on BaseGameMode.GameModeObject if none is registered yet; Instance
        /// calls this on each access.
        /// </summary>
        public static void Regist()
        {
            if (_Instance == null)
            {
                _Instance = BaseGameMode.GameModeObject.AddComponent<ItemManager>();
            }
        }

        private void Awake()
        {
            _isCanCreateGoldJar = false;
            resetCreateGoldJarCounter();
        }

        private void Update()
        {
            if (!IsCanBrushItem || BaseGameMode.Instance.isPause) return;

            brushItem();
        }

        private void OnDestroy()
        {

        }
        #endregion

        #region Main Method

        /// <summary>
        /// 获取金币，添加金币数量，播放获取金币声音
        /// </summary>
        public void GetGold(Player player, Vector3 position)
        {
            GameLocalDataHelper.Instance.data.gold += 1;
            RaldaZoAdsHelper.InGameGoldAdd += 1;
            // The count always increases, but effect and sound are throttled so a burst of coins
            // in one frame plays them once.
            if (Time.time - _getGoldTime > 0.1f)
            {
                _getGoldTime = Time.time;
                Instantiate(GlobalRes.Instance.Effect_GetGold, position, Quaternion.identity);
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_GetGold, gbb.GetRandomPitch(0.2f));
            }
        }

        /// <summary>
        /// 设置玩家的分数，播放获取宝石声音
        /// </summary>
        public void GetGem(Player player, int score)
        {
            // Score goes to the game mode's personPlayer; the player argument only positions the
            // effect.
            BaseGameMode.Instance.personPlayer.score += score;
            if (Time.time - _getGemTime > 0.1f)
            {
                _getGemTime = Time.time;
                Instantiate(GlobalRes.Instance.Effect_GetGem, player.myController.myTransform.position, Quaternion.identity);
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_GetGem, gbb.GetRandomPitch(0.2f));
            }
        }


        #region GoldJar

        private void resetCreateGoldJarCounter()
        {
            // Integer Range excludes the maximum, so the countdown is 4 to 11.
            _createGoldJarCounter = UnityEngine.Random.Range(4, 12);
        }

        /// <summary>
        /// Example: with a countdown of 4, the fourth call arms the jar and rolls a new countdown.
        /// </summary>
        public void CreateGoldJarCounter()
        {
            _createGoldJarCounter--;
            if (_createGoldJarCounter <= 0)
            {
                _isCanCreateGoldJar = true;
                resetCreateGoldJarCounter();
            }
        }

        /// <summary>
        /// Does nothing unless armed; the jar is parented to the player's rigidbody transform at
        /// zero local offset and scale one, and stored on the player.
        /// </summary>
        public void CreateGoldJar(Player player)
        {
            if (_isCanCreateGoldJar)
            {
                _isCanCreateGoldJar = false;
                GoldJar gj = Instantiate(GlobalRes.Instance.Prefab_GoldJar).GetComponent<GoldJar>();
                gj.player = player;
                gj.myTransform.parent = player.myController.myRigidbody.transform;
                gj.myTransform.localPosition = Vector3.zero;
                gj.myTransform.localScale = Vector3.one;
                player.goldJar = gj;
            }
        }

        #endregion
        #region Item

        private void brushItem()
        {
            if (item == null)
            {
                // The timer runs only while no item exists and must exceed 30 seconds; it resets
                // before the point search, so when every point has a living player within 3 units,
                // nothing spawns and a full new interval starts.
                if (_brushItemTimer > BRUSH_ITEM_INTERVAL)
                {
                    _brushItemTimer = 0;
                    List<Vector3> pointList = new List<Vector3>();
                    for (int i = 0; i < BaseGameMode.Instance.mapManager.brushItemPoints.Length; i++)
                    {
                        if (!Player.ContainsNotDeathPlayerInThePointRange(BaseGameMode.Instance.mapManager.brushItemPoints[i], 3.0f)) 
                        {
                            pointList.Add(BaseGameMode.Instance.mapManager.brushItemPoints[i]);
                        }
                    }

                    if (pointList.Count > 0)
                    {
                        Instantiate(GlobalRes.Instance.Prefab_Item, pointList[UnityEngine.Random.Range(0, pointList.Count)], Quaternion.identity);
                        gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_BrushItem);
                    }
                }
                else
                {
                    _brushItemTimer += Time.deltaTime;
                }
            }
        }

        public void GetItem(Player player)
        {
            // Integer Range gives 0 to 4, so each of the five effects has an equal chance.
            switch (UnityEngine.Random.Range(0, 5))
            {
                case 0:
                    getPower(player);
                    break;

                case 1:
                    getFrozen(player);
                    break;

                case 2:
                    getGiant(player);
                    break;

                case 3:
                    getReverse(player);
                    break;
                case 4:
                    getFan(player);
                    break;
            }
        }

        private void getPower(Player player)
        {
            Debuger.Log("[ItemManager]:GetPower");
            UIGame.CreateUIItemTips(LanguageHelper.Instance.GetString("POWER"), Color.red, player);
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Power);
            player.SetCurrentBuffID(Buff.BuffID.Power);
        }

        private void getFrozen(Player player)
        {
            Debuger.Log("[ItemManager]:GetFrozen");
            UIGame.CreateUIItemTips(LanguageHelper.Instance.GetString("FROZEN"), Color.blue, player);
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Frozen);
            // Frozen and Reverse hit every collidable player except the taker.
            List<Player> playerList = Player.GetCanCollisionPlayerList();
            if (playerList.Contains(player))
            {
                playerList.Remove(player);
            }
            for (int i = playerList.Count - 1; i >= 0; i--)
            {
                playerList[i].SetCurrentBuffID(Buff.BuffID.Frozen);
            }
        }
        
        private void getGiant(Player player)
        {
            Debuger.Log("[ItemManager]:GetGiant");
            UIGame.CreateUIItemTips(LanguageHelper.Instance.GetString("LARGER"), Color.green, player);
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Giant);
            player.SetCurrentBuffID(Buff.BuffID.Giant);
        }

        private void getReverse(Player player)
        {
            Debuger.Log("[ItemManager]:GetReverse");
            UIGame.CreateUIItemTips(LanguageHelper.Instance.GetString("REVERSE"), Color.yellow, player);
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Reverse);
            List<Player> playerList = Player.GetCanCollisionPlayerList();
            if (playerList.Contains(player))
            {
                playerList.Remove(player);
            }
            for (int i = playerList.Count - 1; i >= 0; i--)
            {
                playerList[i].SetCurrentBuffID(Buff.BuffID.Reverse);
                // Each reversed player records the taker as its last collision player, with a
                // value of 6 seconds.
                playerList[i].SetLastCollisionPlayer(player, 6f);
            }
        }

        private void getFan(Player player)
        {
            Debuger.Log("[ItemManager]:GetFan");
            UIGame.CreateUIItemTips(LanguageHelper.Instance.GetString("FAN"), new Color(0, 1, 1), player);
            player.SetCurrentBuffID(Buff.BuffID.Fan);
        }

        #endregion
        #endregion
    }
}
