/*
 * These tests drive the local modes by stepping the host's frames (Host.Step, Host.Run and
 * RunUntil) and then check the state of the players, the mode and the UI. Start prepares the saved
 * data and the two rank helpers, loads the mode's scene and waits until play is running. Kill
 * brings about a death without a crash: it sets who hit the player last and then forces the death
 * state. Several tests make rigidbodies kinematic so collisions cannot move the cars whose
 * positions they measure. Each RunUntil limit is a little above the time the game needs, so a
 * stuck test fails instead of hanging.
 */
using System.Collections.Generic;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Effect;
using Assets.Game.Scripts.GameLogicSystem;
using MissileStateID = Assets.Game.Scripts.GameLogicSystem.MissileState.StateID;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.PlayerLocal.Action;
using Assets.Game.Scripts.PlayerLocal.State;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.Rank;
using Assets.Game.Scripts.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The local game modes (BaseGameMode.CreateGameMode on the host's map), the anger system, and the
    /// map's missiles, food and breakable scenery.
    /// </summary>
    [Collection("Engine")]
    public class ModesTests : GameTest
    {
        /// <summary>
        /// Starts the mode as the "again" button does (immediate start) with the guide done, and runs until
        /// UIGame is up and the game runs.
        /// </summary>
        private static BaseGameMode Start(GameModeType type)
        {
            // Load runs before the edits. In the other order it would replace them with the saved
            // values, since DataTests shows Load dropping unsaved changes.
            GameLocalDataHelper.Instance.Load();
            GameLocalDataHelper.Instance.data.guid = 3;
            // Not the first game, so the results open without the gold box.
            GameLocalDataHelper.Instance.data.games = 5;
            RaldaZoRanklistHelper.Instance.Init();
            RankHelper.Instance.Init();
            BaseGameMode.SelectGameModeType = type;
            BaseGameMode.LoadSceneBySelect(true);
            // The test also waits for UIGame, because several tests read its labels right after
            // Start returns.
            RunUntil(() => BaseGameMode.Instance != null && BaseGameMode.Instance.flow == GameFlow.RunGame && UIGame.Instance != null, 10);
            return BaseGameMode.Instance;
        }

        private static void Kill(Player player, Player killer)
        {
            // The last collider is set before the death state, which lets the kill be credited to
            // killer (see the anger rise and the IO score below). Passing null gives a death with
            // no killer.
            player.SetLastCollisionPlayer(killer, 3f);
            player.SetCurrentStateID(StateID.Death);
        }

        [Fact]
        public void EndlessModeGivesThreeLivesAndEndsWhenTheyRunOut()
        {
            BaseGameMode mode = Start(GameModeType.EndlessMode);
            Player person = mode.personPlayer;

            Assert.IsType<EndlessMode>(mode);
            Assert.Equal(3, person.life);
            Assert.Equal(1, person.lifeAdditional);
            Assert.Equal(4, Player.GetPlayerList().Count);
            // The occupy flag and the gems are hidden in this mode.
            Assert.False(mode.mapManager.flag.activeSelf);
            Assert.False(mode.mapManager.gems.activeSelf);

            // A kill by the person scores when its kill tip ends, and raises the anger.
            Player computer = Player.GetPlayerList().Find(p => p.isComputer);
            Kill(computer, person);
            // Anger rises by exactly one step at the moment of the kill, with no frame stepped.
            // The score comes later, so the test waits for it.
            Assert.Equal(AngrySystem.ANGRY_VALUE_UP, AngrySystem.Instance.currentAngryValue);
            RunUntil(() => mode.score == 1, 5);
            // A fourth computer comes while fewer than four are alive.
            RunUntil(() => Player.GetPlayerList().Count == 4, 3);

            // The loop takes life through 3, 2 and 1. Each pass waits for the respawn, kills the
            // person, and expects the anger to be cleared and life - 1 to remain (3 gives 2 on the
            // first pass).
            for (int life = 3; life > 0; life--)
            {
                RunUntil(() => !person.IsDeath(), 5);
                Kill(person, null);
                Assert.Equal(0, AngrySystem.Instance.currentAngryValue);
                Assert.Equal(life - 1, person.life);
            }
            // No ad and too little gold for the revive offer: the game ends and the results open.
            RunUntil(() => mode.flow == GameFlow.EndGame, 3);
            RunUntil(() => Get<UIResult>() != null, 3);
            // The label is expected to read "BEST 0", while the stored best becomes 1, this game's
            // score.
            Assert.Equal("BEST 0", Get<UIResult>().lab_BestScore.text);
            Assert.Equal(1, GameLocalDataHelper.Instance.data.bestScore);
        }

        [Fact]
        public void DestroyModeRespawnsForeverAndEndsAfterTwoMinutes()
        {
            BaseGameMode mode = Start(GameModeType.DestroyMode);
            DestroyMode destroy = Assert.IsType<DestroyMode>(mode);
            Player person = mode.personPlayer;
            // A life of -1 stays -1 through a respawn and the game keeps running, which is what
            // the test name calls respawning forever.
            Assert.Equal(-1, person.life);

            Kill(person, null);
            RunUntil(() => !person.IsDeath(), 5);
            Assert.Equal(-1, person.life);
            Assert.Equal(GameFlow.RunGame, mode.flow);
            // A spawn point of weight 0 is never picked.
            BrushPoint[] points = mode.mapManager.brushPlayerPoints;
            // The first point gets weight 0 and the total is set by hand; none of the 40 draws
            // below may return that point.
            points[0].weight = 0;
            mode.mapManager.totalWeight = 3;
            for (int i = 0; i < 40; i++)
            {
                Assert.NotSame(points[0], mode.mapManager.RandomGetPlayerBrushPointByWeight());
            }

            // The 125 s limit is the two minutes of the test name plus a margin; the countdown is
            // expected to stop at exactly 0.
            RunUntil(() => mode.flow == GameFlow.EndGame, 125);
            Assert.Equal(0, destroy.countdown);
            RunUntil(() => Get<UIResult>() != null, 3);
        }

        [Fact]
        public void OccupyModeEndsWhenThePersonHoldsTheFlagLongEnough()
        {
            BaseGameMode mode = Start(GameModeType.OccupyMode);
            OccupyMode occupy = Assert.IsType<OccupyMode>(mode);
            Player person = mode.personPlayer;
            GameObject flag = mode.mapManager.flag;
            Assert.True(flag.activeSelf);

            // Away from the flag nothing accumulates; the clock counts up.
            flag.transform.position = new Vector3(500, 0, 500);
            // The flag is far from every car, so for 3 s the occupy value stays 0 while the time
            // label moves off "00:00".
            Host.Run(3);
            Assert.Equal(0f, occupy.occupyValue);
            Assert.NotEqual("00:00", UIGame.Instance.lab_Time.text);

            // The person is held in place so bumps don't push it off the flag.
            person.myController.myRigidbody.isKinematic = true;
            flag.transform.position = person.myController.myRigidbody.position;
            // The limit is OCCUPY_TIME plus 2 s. At the end the value equals OCCUPY_TIME exactly,
            // so it does not run past it.
            RunUntil(() => mode.flow == GameFlow.EndGame, OccupyMode.OCCUPY_TIME + 2);
            Assert.True(occupy.isSuccessOccupy);
            Assert.Equal(OccupyMode.OCCUPY_TIME, occupy.occupyValue);

            RunUntil(() => Get<UIResult>() != null, 3);
            Assert.NotEqual(string.Empty, Get<UIResult>().lab_Time.text);
            // The stored best occupy time is expected to equal this game's time.
            Assert.Equal(mode.gameTime, GameLocalDataHelper.Instance.data.bestTimeOccupyMode);
        }

        [Fact]
        public void IOModeNamesRespawnsAndRanksThePlayers()
        {
            BaseGameMode mode = Start(GameModeType.IOMode);
            Assert.IsType<IOMode>(mode);
            List<Player> players = Player.GetPlayerList();
            // The player list holds the computers plus the person.
            Assert.Equal(IOMode.COMPUTER_COUNT + 1, players.Count);
            Assert.Equal(RaldaZoRanklistHelper.Instance.raldazo_Nickname, mode.personPlayer.nickname);
            foreach (Player p in players)
            {
                Assert.NotEqual(string.Empty, p.nickname);
                Assert.Contains(GlobalRes.Instance.CountryModels, c => c.abbreviation == p.country);
            }
            // Every player gets a name tag.
            Host.Step();
            Assert.Equal(players.Count, Object.FindObjectsOfType<UIGamePlayer>().Length);

            // A computer killed by another respawns and the killer scores.
            Player victim = players.FindLast(p => p.isComputer);
            // Find with p != victim makes sure the killer and the victim are two different
            // computers.
            Player killer = players.Find(p => p.isComputer && p != victim);
            Kill(victim, killer);
            // Unlike the endless mode, the IO score is credited at once, with no frame stepped.
            Assert.Equal(IOMode.KILL_SCORE, killer.score);
            RunUntil(() => !victim.IsDeath(), 5);
            Assert.Contains(victim, Player.GetPlayerList());

            // The list is sorted each second; passing a player shows the beat tip.
            killer.score = 3;
            Host.Run(1.1f);
            Assert.Same(killer, Player.GetPlayerList()[0]);
            mode.personPlayer.score = 10;
            Host.Run(1.1f);
            Assert.Same(mode.personPlayer, Player.GetPlayerList()[0]);
            // The person's 10 points pass the killer, so the beat tip shows the killer's name.
            Assert.Equal(killer.nickname, UIGame.Instance.lab_BeatTips.text);

            RunUntil(() => mode.flow == GameFlow.EndGame, 125);
            RunUntil(() => Get<UIResultIOMode>() != null, 3);
            // The person, on 10 points, heads the results.
            Assert.Equal(mode.personPlayer.nickname, Get<UIResultIOMode>().lab_Nicknames[0].text);
        }

        [Fact]
        public void AngerFillsWithKillsAndTheFullAngerBlowsNearbyPlayersAway()
        {
            BaseGameMode mode = Start(GameModeType.EndlessMode);
            Player person = mode.personPlayer;
            UIAngrySystem bar = Get<UIAngrySystem>();
            Assert.NotNull(bar);

            // Seven rises are expected to reach MAX_ANGRY_VALUE exactly.
            for (int i = 0; i < 7; i++)
            {
                AngrySystem.Instance.AngryValueUp();
            }
            Assert.Equal(AngrySystem.MAX_ANGRY_VALUE, AngrySystem.Instance.currentAngryValue);
            // The bar shows the full width and the full marker only after one frame.
            Host.Step();
            Assert.Equal(bar.barWidth, bar.spr_AngryBar.width);
            Assert.True(bar.gam_AngryFull.activeSelf);

            Player near = Player.GetPlayerList().Find(p => p.isComputer);
            // The computer is placed 3 units along +x from the person. After the blast it should
            // move along +x faster than 5, and a later death counts for the person.
            Vector3 at = person.myController.myRigidbody.position + new Vector3(3, 0, 0);
            near.ResetPlayer(at, Quaternion.identity);
            AngrySystem.Instance.OpenAngryOperation();
            Host.Step();

            // Using the anger empties it.
            Assert.Equal(0, AngrySystem.Instance.currentAngryValue);
            Assert.True(near.myController.myRigidbody.velocity.x > 5f);
            Assert.Same(person, near.GetLastCollisionPlayer());
        }

        [Fact]
        public void AComputerTurnsToATargetBehindItInsteadOfDrivingAway()
        {
            Start(GameModeType.EndlessMode);
            Player computer = Player.GetPlayerList().Find(p => p.isComputer);
            // The test waits for landing so the turn starts from a car resting on the ground.
            RunUntil(() => computer.GetIsOnTheGround(), 3);
            Rigidbody body = computer.myController.myRigidbody;

            // 185 degrees round from its heading: behind it, a little to the left.
            Vector3 target = body.position + Quaternion.Euler(0, 185, 0) * (body.rotation * Vector3.forward) * 10;
            Assert.False(new FaceToTarget(computer, target, 10f).Execute(Time.fixedDeltaTime));
        }

        [Fact]
        public void AMissileWaitsFliesExplodesAndGoesBackToThePool()
        {
            Start(GameModeType.DestroyMode);
            MissileSystem system = Get<MissileSystem>();
            Player target = Player.GetPlayerList().Find(p => p.isComputer);
            target.myController.myRigidbody.isKinematic = true;
            Vector3 targetPosition = target.myController.myRigidbody.position;

            Missile missile = system.GetMissile();
            // The missile starts 20 units on -x and 1 unit above the target, facing +x toward it.
            Vector3 start = targetPosition + new Vector3(-20, 1, 0);
            missile.Appear(start, Quaternion.LookRotation(Vector3.right));
            Assert.Equal(MissileStateID.Ready, missile.GetCurrentStateID());
            Assert.True(missile.gam_AttackRoute.activeSelf);

            // The attack route is hidden once the missile flies, within readyMaxTime plus 0.5 s.
            RunUntil(() => missile.GetCurrentStateID() == MissileStateID.Fly, missile.readyMaxTime + 0.5f);
            Assert.False(missile.gam_AttackRoute.activeSelf);

            RunUntil(() => !missile.gameObject.activeSelf, 3);
            // After exploding, the missile has gone over 5 units along +x and has left a
            // MissileEffect behind.
            Assert.True(missile.myTransform.position.x > start.x + 5f);
            Assert.Contains(Object.FindObjectsOfType<Assets.Game.Scripts.Map.BombObject.BombEffect>(), e => e.name.StartsWith("MissileEffect"));
            // The next GetMissile returns the same object, so the spent missile went back to the
            // pool for reuse.
            Assert.Same(missile, system.GetMissile());
        }

        [Fact]
        public void EatenFoodGrowsThePlayerAndIsRefilled()
        {
            BaseGameMode mode = Start(GameModeType.IOMode);
            FoodManager foods = Get<FoodManager>();
            string name = foods.foodConfigDatas[0].prefab.name;
            int count = foods.foodConfigDatas[0].count;
            Player person = mode.personPlayer;
            person.myController.myRigidbody.isKinematic = true;

            // Each food appears half a unit above the held person and must be eaten within one
            // frame: it goes inactive and leaves the active list.
            for (int i = 0; i < 5; i++)
            {
                Food food = foods.GetActiveFoodList(name)[0];
                int before = person.sizeScore;
                food.Appear(person.myController.myRigidbody.position + Vector3.up * 0.5f, Quaternion.identity);
                Host.Step();
                Assert.False(food.gameObject.activeSelf);
                Assert.DoesNotContain(food, foods.GetActiveFoodList(name));
            }
            // Five foods are expected to bring the person to size level 1.
            Assert.Equal(1, person.sizeLevel);
            // The giant and power buffs end back at the size level's scale, mass, steering and speed cap.
            person.SetCurrentBuffID(Assets.Game.Scripts.PlayerLocal.Buff.BuffID.Giant);
            person.SetCurrentBuffID(Assets.Game.Scripts.PlayerLocal.Buff.BuffID.Power);
            person.SetCurrentBuffID(Assets.Game.Scripts.PlayerLocal.Buff.BuffID.NullBuff);
            Assert.Equal(Vector3.one * 1.2f, person.myController.myTransform.localScale);
            Assert.Equal(person.mass + 0.2f, person.myController.myRigidbody.mass);
            Assert.Equal(128f, person.GetCurrentSteeringForce());
            Assert.Equal(90f, person.GetCurrentMaxSQRVelocity());

            // Every car is held, so only the refill changes the count.
            Player.GetPlayerList().ForEach(p => p.myController.myRigidbody.isKinematic = true);
            // Five foods were eaten, so the count is below the configured one. The refill must
            // raise it within interval + 1 s.
            int left = foods.GetActiveFoodCount(name);
            Assert.True(left < count);
            RunUntil(() => foods.GetActiveFoodCount(name) > left, foods.interval + 1);
        }

        [Fact]
        public void AHardHitBreaksSceneryIntoBlocksThatGoAway()
        {
            Start(GameModeType.DestroyMode);
            Scenery scenery = Get<Scenery>();
            Vector3 at = scenery.myRigidbody.position;
            scenery.blockColor = Color.red;

            GameObject ball = new GameObject("ball");
            // The ball starts 1.6 units on -x from the scenery and moves at 20 along +x with no
            // gravity, so it strikes within the 1 s limit.
            ball.transform.position = at + new Vector3(-1.6f, 0, 0);
            Rigidbody body = ball.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.velocity = new Vector3(20, 0, 0);
            ball.AddComponent<BoxCollider>();
            RunUntil(() => Get<Broken>() != null, 1);

            Broken broken = Get<Broken>();
            // There is one block per blockCount, and each block carries the color set above.
            Assert.Equal(scenery.blockCount, broken.transform.childCount);
            Assert.Equal(Color.red, broken.transform.GetChild(0).GetComponent<Renderer>().material.color);
            Host.Step();
            // Unity's == on a destroyed object gives true, so this checks the scenery was
            // destroyed one frame after it broke.
            Assert.True(scenery == null);
            RunUntil(() => broken == null, broken.lifeTime + 1);
        }

        [Fact]
        public void TheFanBlowsTheCarAheadAlongItsHeadingAndNotItsOwnTurnedCar()
        {
            BaseGameMode mode = Start(GameModeType.EndlessMode);
            Player person = mode.personPlayer;
            Rigidbody body = person.myController.myRigidbody;
            Quaternion heading = Quaternion.Euler(0, 33, 0);
            // Both cars face 33 degrees, and the computer stands 5 units ahead along that heading.
            // The test waits until the person is grounded and asleep before measuring.
            person.ResetPlayer(body.position, heading);
            Player ahead = Player.GetPlayerList().Find(p => p.isComputer);
            ahead.ResetPlayer(body.position + heading * Vector3.forward * 5, heading);
            RunUntil(() => person.GetIsOnTheGround() && person.IsSleeping(), 3);
            Vector3 at = body.position;
            Vector3 aheadAt = ahead.myController.myRigidbody.position;

            person.SetCurrentBuffID(Assets.Game.Scripts.PlayerLocal.Buff.BuffID.Fan);
            Host.Run(1);
            // After 1 s the fan has moved the person less than 0.1. It has pushed the computer
            // over 8 units along the shared heading.
            Assert.True((body.position - at).magnitude < 0.1f);
            Assert.True(Vector3.Dot(ahead.myController.myRigidbody.position - aheadAt, heading * Vector3.forward) > 8f);
        }
    }
}
