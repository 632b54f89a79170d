/*
 * Each test writes a gift code file and gets a free port from the system by opening a probe on
 * port 0 and closing it. It then runs the server dll under dotnet with that port and file, and
 * waits for the server's first output line before pointing the game at it and opening the start
 * menu. The tests work the menus through Press and compare the alert texts that GameTest gathers
 * in order. Dispose stops the server and deletes the file before the base Dispose, which fails the
 * test if any frame threw.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using ELROREL.Sdk;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Gift codes, the rank list and the nickname change against the RaldaZo server replacement, started per test.
    /// </summary>
    [Collection("Engine")]
    public class RaldaZoTests : GameTest, IDisposable
    {
        private readonly Process _server;
        private readonly string _codes = Path.GetTempFileName();

        public RaldaZoTests()
        {
            // The test expects WELCOME to give 100 gold and car 3, OLD to be expired, and ONCE to
            // allow a single use.
            File.WriteAllLines(_codes, new[] { "WELCOME;[gold:100][car:3];2099-12-31;10", "OLD;[gold:5];2000-01-01;10", "ONCE;[gold:1];2099-12-31;1" });
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RaldaZoServer.dll"));
            info.ArgumentList.Add(port.ToString());
            info.ArgumentList.Add(_codes);
            _server = Process.Start(info);
            // Reading the first line blocks until the server is listening, so no request is sent
            // too early.
            Assert.StartsWith("RaldaZoServer listening", _server.StandardOutput.ReadLine());
            // The rest of the output is drained in the background, because the server writes one
            // line per request to this redirected pipe.
            _server.StandardOutput.ReadToEndAsync();
            // This replaces the address GameTest set.
            RaldaZoRanklistHelper.baseAddress = "http://127.0.0.1:" + port;
            StartToMenu();
        }

        public new void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            File.Delete(_codes);
            base.Dispose();
        }

        private static string Text(string key)
        {
            return LanguageHelper.Instance.GetString(key);
        }

        private void submitGiftCode(string code)
        {
            gbb.GetUIManager.OpenUI<UIGiftCode>("UIGiftCode").Reset();
            gbb.GetUIManager.OpenUI<UIGiftCode>("UIGiftCode").input_GiftCode.value = code;
            // The test reads the gold right after this, so the reply is handled within the single
            // frame Press steps.
            Press("but_Confirm");
        }

        [Fact]
        public void AGiftCodeGivesGoldAndACarOnceAndOtherCodesAlert()
        {
            int gold = GameLocalDataHelper.Instance.data.gold;
            submitGiftCode("WELCOME");
            Assert.Equal(gold + 100, GameLocalDataHelper.Instance.data.gold);
            Assert.Contains(3, GameLocalDataHelper.Instance.data.ownedCarIDs);
            Assert.Contains("GoldAdd 100 " + RaldaZoStatistics.GoldAdd.GiftCode + " ", RaldaZoSdkStatistics.records);
            // Loading again shows that the new car was saved.
            GameLocalDataHelper.Instance.Load();
            Assert.Contains(3, GameLocalDataHelper.Instance.data.ownedCarIDs);

            // WELCOME again gives "already used", OLD gives "expired", ONCE succeeds silently with
            // 1 gold, and ONCE from another identifier gives "already used". NOPE is an error, and
            // an empty code has its own alert. That adds up to 101 gold.
            submitGiftCode("WELCOME");
            submitGiftCode("OLD");
            submitGiftCode("ONCE");
            RaldaZoRanklistHelper.Instance.identifier = "another device";
            submitGiftCode("ONCE");
            submitGiftCode("NOPE");
            submitGiftCode("");
            Assert.Equal(new[] { Text("You have used the code"), Text("Code expired"), Text("Code already used"), Text("Code error"), Text("CAN NOT BE EMPTY") }, _alerts.ToArray());
            Assert.Equal(gold + 101, GameLocalDataHelper.Instance.data.gold);
        }

        [Fact]
        public void AFinishedMatchReportsItsBestToTheRanklistBesideOtherPlayers()
        {
            RaldaZoRanklistHelper helper = RaldaZoRanklistHelper.Instance;
            string me = helper.identifier;
            helper.raldazo_ResetNicknameTimes = 1;
            helper.identifier = "rival";
            helper.raldazo_Nickname = "Rival";
            GameLocalDataHelper.Instance.data.bestScore = 50;
            GameLocalDataHelper.Instance.data.bestTimeOccupyMode = 30;
            // The rival's report (score 50, occupy 30) is sent before the identity switches back
            // to this device.
            helper.ReportScore();
            helper.identifier = me;
            helper.raldazo_Nickname = "Me";
            GameLocalDataHelper.Instance.data.bestScore = 0;
            GameLocalDataHelper.Instance.data.bestTimeOccupyMode = 25;
            GameLocalDataHelper.Instance.data.games = 5;

            Press("but_Start");
            Press("but_Start");
            BaseGameMode.Instance.personPlayer.score = 20;
            // Each pass kills the person and waits 3 s until the lives run out and the game ends
            // with the score of 20.
            while (BaseGameMode.Instance.flow != GameFlow.EndGame)
            {
                BaseGameMode.Instance.DiePlayer(BaseGameMode.Instance.personPlayer);
                Host.Run(3);
            }
            RunUntil(() => Get<UIResult>() != null, 3);
            Press("but_Exit");
            RunUntil(() => Find("but_Ranking") != null, 10);

            Press("but_Ranking");
            UIRanklist list = gbb.GetUIManager.OpenUI<UIRanklist>("UIRanklist");
            // Rival's 50 comes before Me's 20, and the own row shows place 2 and a value that
            // starts with 20.
            Assert.Equal(new[] { "1.    Rival", "2.    Me" }, list.uiRanklistItems.ConvertAll(i => i.lab_Nickname.text).ToArray());
            Assert.Equal("2.    Me", list.uiRanklistItem.lab_Nickname.text);
            Assert.StartsWith("20 ", list.uiRanklistItem.lab_Value.text);
            // Occupy mode ranks the lowest time first.
            Press("but_occupymode");
            // Me's 25 comes before Rival's 30.
            Assert.Equal(new[] { "1.    Me", "2.    Rival" }, list.uiRanklistItems.ConvertAll(i => i.lab_Nickname.text).ToArray());
            Assert.Empty(_alerts);
        }

        [Fact]
        public void TheNicknameRefusesSpacesAndBadWordsAndReportsAGoodOne()
        {
            Press("but_Ranking");
            UIRanklistNickname dialog = gbb.GetUIManager.OpenUI<UIRanklistNickname>("UIRanklistNickname");
            dialog.input_Nickname.value = "Fast Car";
            Press("but_Confirm");
            // OK closes the alert so the dialog can be used again.
            Press("but_OK");
            dialog.input_Nickname.value = "ShitDriver";
            Press("but_Confirm");
            Press("but_OK");
            Assert.Equal(new[] { Text("NICKNAME CAN NOT CONTAIN SPACES"), Text("BAD WORD") }, _alerts.ToArray());

            dialog.input_Nickname.value = "Speedy";
            Press("but_Confirm");
            Press("but_OK");
            Assert.Equal(Text("CHANGE FINISHED"), _alerts[2]);
            Assert.Equal(1, PlayerPrefs.GetInt("raldazo_ResetNicknameTimes"));
            Assert.Equal("Speedy", PlayerPrefs.GetString("raldazo_Nickname"));
            // The new name's row ranks "-", since in this list the server keeps no positive value
            // for it.
            Assert.Equal("-.    Speedy", gbb.GetUIManager.OpenUI<UIRanklist>("UIRanklist").uiRanklistItem.lab_Nickname.text);
        }

        [Fact]
        public void NoServerGivesTheNetworkErrors()
        {
            // Once the server is gone, each request fails. The expected result is three alerts,
            // with the nickname and its change count left as they were.
            _server.Kill();
            _server.WaitForExit();
            string nickname = RaldaZoRanklistHelper.Instance.raldazo_Nickname;

            Press("but_Ranking");
            Press("but_OK");
            UIRanklistNickname dialog = gbb.GetUIManager.OpenUI<UIRanklistNickname>("UIRanklistNickname");
            dialog.input_Nickname.value = "Speedy";
            Press("but_Confirm");
            Press("but_OK");
            Press("but_Cancel");
            submitGiftCode("WELCOME");

            Assert.Equal(new[] { Text("NETWORK ERROR"), Text("NETWORK ERROR"), Text("Network anomaly") }, _alerts.ToArray());
            Assert.Equal(nickname, RaldaZoRanklistHelper.Instance.raldazo_Nickname);
            Assert.Equal(0, RaldaZoRanklistHelper.Instance.raldazo_ResetNicknameTimes);
        }
    }
}
