/*
 * Shows a leaderboard with one tab per game mode. Each reset relabels the texts, asks
 * RaldaZoRanklistHelper for fresh ranklist data, and then draws the first tab. The mode buttons
 * switch tabs by index. setGameMode rebuilds the list by destroying the previous row objects and
 * creating one row per entry from the same index of ranklistData. A separate row shows the
 * player's own server entry next to the locally stored best for that mode. When the helper's
 * nickname reset count is zero or less, the nickname dialog is opened on top.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.DataStruct;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.Rank;
using System;
using System.Collections.Generic;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIRanklist")]
    public class UIRanklist : UIBase
    {
        public GameObject prefab_UIRanklistItem;
        public UILabel lab_Title;
        public UILabel lab_EndlessMode;
        public UILabel lab_OccupyMode;
        public UILabel lab_DestroyMode;
        public UILabel lab_CollectionMode;
        public UILabel lab_IOMode;
        public GameObject but_Close;
        public GameObject[] but_GameModes;
        public UIGrid grid;
        public UIRanklistItem uiRanklistItem;
        /// <summary>
        /// Holds the rows currently under the grid; setGameMode destroys and empties it before
        /// adding the next tab's rows.
        /// </summary>
        public List<UIRanklistItem> uiRanklistItems = new List<UIRanklistItem>();
        /// <summary>
        /// Starts empty and is replaced only by non-null data from a successful request, so a
        /// failed request keeps whatever was loaded before.
        /// </summary>
        public RanklistData ranklistData = new RanklistData();

        /// <summary>
        /// Press handlers are attached here and detached in Dispose with the same methods; removal
        /// works because delegates to the same method on the same instance compare equal.
        /// </summary>
        public override void Init()
        {
            UIEventListener.Get(but_Close).onPress += new UIEventListener.BoolDelegate(onCloseButtonPressHandler);
            for (int i = 0; i < but_GameModes.Length; i++)
            {
                UIEventListener.Get(but_GameModes[i]).onPress += new UIEventListener.BoolDelegate(onGameModeButtonsPressHandler);
            }
        }

        public override void Reset()
        {
            lab_Title.text = LanguageHelper.Instance.GetString("RANKING");
            lab_EndlessMode.text = LanguageHelper.Instance.GetString("ENDLESS MODE");
            lab_OccupyMode.text = LanguageHelper.Instance.GetString("OCCUPY MODE");
            lab_DestroyMode.text = LanguageHelper.Instance.GetString("DESTROY MODE");
            lab_CollectionMode.text = LanguageHelper.Instance.GetString("COLLECTION MODE");
            lab_IOMode.text = LanguageHelper.Instance.GetString("IO MODE");

            // Both the success and failure branches end in setGameMode(0), so the endless tab is
            // redrawn from whatever ranklistData holds after the request.
            RaldaZoRanklistHelper.Instance.UpdateRanklist((result, data)=>
            {
                if (result)
                {
                    if (data != null)
                    {
                        ranklistData = data;
                    }
                }
                else
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NETWORK ERROR"));
                }
                setGameMode(0);
            });

            // This is checked right after the request is started, not inside its callback, so the
            // dialog opens whatever the request's outcome; confirming a nickname there increments
            // the count, which stops this from opening it again.
            if (RaldaZoRanklistHelper.Instance.raldazo_ResetNicknameTimes <= 0)
            {
                gbb.GetUIManager.OpenUI<UIRanklistNickname>("UIRanklistNickname").Reset();
            }
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPress -= new UIEventListener.BoolDelegate(onCloseButtonPressHandler);
            for (int i = 0; i < but_GameModes.Length; i++)
            {
                UIEventListener.Get(but_GameModes[i]).onPress -= new UIEventListener.BoolDelegate(onGameModeButtonsPressHandler);
            }
        }

        /// <summary>
        /// Button i is highlighted when i equals index, so but_GameModes must be ordered by tab
        /// index: 0 endless, 1 destroy, 2 collection, 3 occupy, 4 IO, as mapped in the press
        /// handler.
        /// </summary>
        private void setGameMode(int index)
        {
            for (int i = 0; i < but_GameModes.Length; i++)
            {
                but_GameModes[i].GetComponent<UIButton>().normalSprite = index == i ? "but_blue" : "but_gray";
            }
            List<UserRankData> urds = ranklistData.ranklists[index];
            clearAllUIRanklistItems();
            // Ranks are 1-based: the entry at position 0 is labelled 1.
            for (int i = 0, imax = urds.Count; i < imax; i++)
            {
                addUIRanklistItem(index, i + 1, urds[i]);
            }
            // The grid is disabled and re-enabled only after all rows are added, so its enable
            // handling runs with the full new set of children.
            grid.enabled = false;
            grid.enabled = true;

            UserRankData urd = ranklistData.users[index];
            // The player's own row receives the server's value in the rank slot and the local best
            // from getBestByIndex as its value; for tab 4 that best is the total star count, which
            // the row turns into a rank badge.
            uiRanklistItem.Reset(urd.value, urd.nickname, getBestByIndex(index).ToString(), index);
        }

        private void onCloseButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            }
        }

        /// <summary>
        /// Buttons are matched by GameObject name, not by array position, and an unmatched name
        /// does nothing; tab numbers do not follow button order, with destroy as 1, collection as 2
        /// and occupy as 3.
        /// </summary>
        private void onGameModeButtonsPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                switch (go.name)
                {
                    case "but_endlessmode":
                        setGameMode(0);
                        break;
                    case "but_occupymode":
                        setGameMode(3);
                        break;
                    case "but_destroymode":
                        setGameMode(1);
                        break;
                    case "but_collectionmode":
                        setGameMode(2);
                        break;
                    case "but_iomode":
                        setGameMode(4);
                        break;
                }
            }
        }

        /// <summary>
        /// Index 3 returns the occupy best time in seconds rather than a score, index 4 returns the
        /// current total star count, and any index outside 0 to 4 yields 0.
        /// </summary>
        private int getBestByIndex(int index)
        {
            switch (index)
            {
                case 0: return GameLocalDataHelper.Instance.data.bestScore;
                case 1: return GameLocalDataHelper.Instance.data.bestScoreDestroyMode;
                case 2: return GameLocalDataHelper.Instance.data.bestScoreCollectionMode;
                case 3: return GameLocalDataHelper.Instance.data.bestTimeOccupyMode;
                case 4: return RankHelper.Instance.GetCurrentTotalStar();
                default: return 0;
            }
        }

        /// <summary>
        /// Destroys every row's GameObject first, then clears the list so it no longer references
        /// the destroyed rows.
        /// </summary>
        private void clearAllUIRanklistItems()
        {
            if (uiRanklistItems.Count > 0)
            {
                for (int i = uiRanklistItems.Count - 1; i >= 0; i--)
                {
                    UnityEngine.Object.Destroy(uiRanklistItems[i].myGameObject);
                }
                uiRanklistItems.Clear();
            }
        }

        /// <summary>
        /// Each row is parented through the grid's AddChild and then given unit local scale so it
        /// shows at prefab size.
        /// </summary>
        private void addUIRanklistItem(int rankIndex, int rank, UserRankData urd)
        {
            UIRanklistItem item = UnityEngine.Object.Instantiate(prefab_UIRanklistItem).GetComponent<UIRanklistItem>();
            item.Reset(rank.ToString(), urd.nickname, urd.value, rankIndex);
            uiRanklistItems.Add(item);
            grid.AddChild(item.myTransform);
            item.myTransform.localScale = Vector3.one;
        }
    }
}
