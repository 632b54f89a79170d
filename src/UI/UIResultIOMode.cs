/*
 * Runs the end-of-match results screen. Reset ranks the shared player list by score, fills the
 * rows, finds the local player's place and pays and saves a gold reward for it. It then adjusts
 * the stored rank, reports the score, plays the result tween and sound and requests an
 * interstitial ad. Init wires the buttons. Dispose restarts the looping music that Reset stops and
 * detaches the handlers.
 */
using Assets.Game.Scripts.Constant;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.Rank;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
	[AddComponentMenu("Game/UI/UIResultIOMode")]
	public class UIResultIOMode : UIBase
	{
		public UILabel lab_Title;
		public UILabel lab_Tips;
		public UILabel lab_Tips_Ranking;
		public UILabel[] lab_Nicknames;
		public UILabel[] lab_Scores;
		public UILabel lab_Tips_Rewards;
		public UILabel lab_Rewards;
		public UILabel lab_Exit;
		public UILabel lab_Again;
		public GameObject but_Exit;
		public GameObject but_Again;
		public UISprite[] spr_Flags;
		public GameObject[] gam_Arrows;
		public GameObject gam_RankingCN_Left;
		public GameObject gam_RankingCN_Right;
		public UIPlayTween playTween;
		public AudioClip sound_Result;
		
		public override void Init()
		{
			playTween.resetOnPlay = true;
			
			UIEventListener.Get(but_Exit).onPress += onExitButtonPressHandler;
			UIEventListener.Get(but_Again).onPress += onAgainButtonPressHandler;
		}
		
		public override void Reset()
		{
			lab_Title.text = LanguageHelper.Instance.GetString("GAME OVER");
			lab_Tips.text = LanguageHelper.Instance.GetString("Competition rankings");
			
			lab_Exit.text = LanguageHelper.Instance.GetString("EXIT");
			lab_Again.text = LanguageHelper.Instance.GetString("AGAIN");
			
			// Sorts the shared list in place, highest score first, so a player's list position is
			// their finishing place for the rows and the IndexOf lookup below.
			Player.GetPlayerList().Sort(ComparePlayer.CompareScoreDesc);
			
			Player player = null;
			
			string tailLabel = LanguageHelper.Instance.GetString("point");
			
			// Rows are indexed in parallel across lab_Nicknames, lab_Scores, spr_Flags and
			// gam_Arrows, so those arrays need at least as many entries as lab_Nicknames; rows
			// past the player count are left as they were.
			for (int i = 0; i < lab_Nicknames.Length; i ++)
			{
				if (i < Player.GetPlayerList().Count)
				{
					player = Player.GetPlayerList()[i];
					
					lab_Nicknames[i].text = player.nickname;
					
					lab_Scores[i].text = player.score + tailLabel;
					
					spr_Flags[i].spriteName = player.country;
					spr_Flags[i].MakePixelPerfect();
					spr_Flags[i].cachedGameObject.SetActive(false);
					
					// The arrow marks each row whose player is not computer-controlled.
					gam_Arrows[i].SetActive(player.isComputer == false);
				}
			}
			
			// IndexOf gives a zero-based position that becomes a 1-based place; a missing person
			// player gives -1, so ranking is 0, which pays 50 and leaves the rank unchanged.
			int ranking = Player.GetPlayerList().IndexOf(BaseGameMode.Instance.personPlayer);
			ranking ++;
			
			if (GameLocalDataHelper.Instance.data.language == LanguageType.CN)
			{
				lab_Tips_Ranking.text = ranking.ToString();
			}
			else
			{
				lab_Tips_Ranking.text = "No." + ranking;
				
				gam_RankingCN_Left.SetActive(false);
				gam_RankingCN_Right.SetActive(false);
			}
			
			lab_Tips_Rewards.text = LanguageHelper.Instance.GetString("Ranking Awards:");
			
			int rewards = getRewards(ranking);
			
			lab_Rewards.text = "X" + rewards;
			
			// Gold is added and saved on every Reset, so Reset must run once per finished match.
			GameLocalDataHelper.Instance.data.gold += rewards;
			GameLocalDataHelper.Instance.Save();
			
			// First place raises the stored rank by one, fourth or lower lowers it by one, and
			// second or third leave it alone.
			if (ranking == 1)
			{
				RankHelper.Instance.CalculateRank(1);
			}
			else if (ranking > 3)
			{
				RankHelper.Instance.CalculateRank(-1);
			}
			RaldaZoRanklistHelper.Instance.ReportScore();
			
			playTween.Play(true);
			
			//停止背景音乐
			LoopAudioManager.Stop();
			gbb.GetSoundManager.PlayEF(sound_Result, 1f, 1f);
			
			RaldaZoAdsHelper.Instance.ShowInterstitialAd(1007);
		}
		
		public override void Dispose()
		{
			LoopAudioManager.Play();
			
			UIEventListener.Get(but_Exit).onPress -= onExitButtonPressHandler;
			UIEventListener.Get(but_Again).onPress -= onAgainButtonPressHandler;
		}
		
		/// <summary>
		/// Reads the stored rank and the 1-based place: rank 1 pays 100/50, rank 2 pays 150/100/50,
		/// and any other rank pays 200/150/100/50 from first place down. For example, rank 2 with
		/// place 2 returns 100.
		/// </summary>
		private int getRewards(int ranking)
		{
			//根据排名给予奖励
			switch (RankHelper.Instance.rank)
			{
			case 1:
				{
					if (ranking == 1)
					{
						return 100;
					}
					else
					{
						return 50;
					}
				}
				
			case 2:
				{
					if (ranking == 1)
					{
						return 150;
					}
					else if (ranking == 2)
					{
						return 100;
					}
					else
					{
						return 50;
					}
				}
				
			default:
				{
					if (ranking == 1)
					{
						return 200;
					}
					else if (ranking == 2)
					{
						return 150;
					}
					else if (ranking == 3)
					{
						return 100;
					}
					else
					{
						return 50;
					}
				}
			}
		}
		
		protected void onExitButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
				
				BaseGameMode.LoadSceneBySelect(false);
			}
		}
		
		protected void onAgainButtonPressHandler(GameObject go, bool state)
		{
			if (state == false)
			{
				// This screen stays open until UIMatching invokes the callback, which closes it
				// and reloads with LoadSceneBySelect(true).
				gbb.GetUIManager.OpenUI<UIMatching>("UIMatching").Reset(() => {
					gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
					
					BaseGameMode.LoadSceneBySelect(true);
				});
			}
		}
	}
}
