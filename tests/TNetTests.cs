/*
 * Plays the online match by joining through the start menu's online button. Each test then moves
 * the local TNetPlayer by pressing HUD buttons or by setting its rigidbody's position or velocity
 * directly, and runs the host until a state, buff or score changes. One test adds a second player,
 * which createOther finds by skipping the local player.
 */
using Assets.Game.Scripts;
using Assets.Game.Scripts.TNetGame.Game;
using Assets.Game.Scripts.TNetGame.Game.Map;
using Assets.Game.Scripts.TNetGame.Game.Player;
using Assets.Game.Scripts.TNetGame.Game.Player.Buff;
using Assets.Game.Scripts.TNetGame.Game.Player.State;
using Assets.Game.Scripts.UI.TNetGame;
using TNet;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The online match through the TNet stand-in: one client alone in its channel.
    /// </summary>
    public class TNetTests : GameTest
    {
        /// <summary>
        /// Joins through the start menu's online button and waits for the local player to stand on the ground.
        /// </summary>
        private static TNetPlayer joinMatch()
        {
            StartToMenu();
            Press("but_Online");
            // The manager and its local player appear only after joining, so both are waited on,
            // with a limit of 5 each.
            RunUntil(() => TNetGameManager.GetInstance() != null && TNetGameManager.GetInstance().localTNetPlayer != null, 5);
            TNetPlayer player = TNetGameManager.GetInstance().localTNetPlayer;
            // Tests begin from a grounded, idle player, so the later moves start from a settled
            // state.
            RunUntil(() => player.isOnTheGround && player.GetCurrentStateID() == StateID.Idle, 5);
            return player;
        }

        /// <summary>
        /// A second car in the same channel, made through the same RCC.
        /// </summary>
        private static TNetPlayer createOther(Vector3 position)
        {
            TNetPlayer local = TNetGameManager.GetInstance().localTNetPlayer;
            TNManager.Instantiate(TNManager.channelID, "RCC_CreateTNetPlayer", GlobalRes.Instance.GetCarModel(2).path_TNet, false, position, Quaternion.identity);
            // The new player is the one that is not local; null comes back if no other player is
            // found.
            foreach (TNetPlayer p in Object.FindObjectsOfType<TNetPlayer>())
            {
                if (p != local)
                {
                    return p;
                }
            }
            return null;
        }

        [Fact]
        public void TheOnlineButtonJoinsAChannelWithTheLocalPlayerAndItsHud()
        {
            TNetPlayer player = joinMatch();

            // Assert.Single also fails if the join created more than one player.
            Assert.Equal(player, Assert.Single(Object.FindObjectsOfType<TNetPlayer>()));
            Assert.True(player.IsMine());
            Assert.Single(Object.FindObjectsOfType<UITNetGame>());
            // The direction arrow is bound to the local player.
            Assert.Equal(player, Object.FindObjectsOfType<TNetDirectionArrow>()[0].tnetPlayer);
            Assert.False(TNetGameManager.IsPause());
        }

        [Fact]
        public void TheUpButtonDrivesThePlayerForward()
        {
            TNetPlayer player = joinMatch();
            Vector3 start = player.controller.myRigidbody.position;
            Vector3 forward = player.controller.myTransform.forward;

            // The HUD's up button is pressed and never released, so the player keeps driving
            // through the whole second of running.
            UIEventListener.Get(Object.FindObjectsOfType<UITNetGame>()[0].but_Up).onPress(null, true);
            Host.Run(1);

            Assert.Equal(StateID.Movement, player.GetCurrentStateID());
            // The displacement, projected on the starting forward direction, must exceed 1 unit.
            Assert.True(Vector3.Dot(player.controller.myRigidbody.position - start, forward) > 1);
        }

        [Fact]
        public void TheMatchSpawnsABuffBoxAndPickingItUpGivesABuffForItsTime()
        {
            TNetPlayer player = joinMatch();
            // A 1-unit item interval lets the box spawn within the 2 allowed for it.
            TNetGameManager.GetInstance().itemInterval = 1;
            RunUntil(() => TNetItem.Current != null, 2);

            // Moving the player onto the box's position is how the pickup is triggered.
            player.controller.myRigidbody.position = TNetItem.Current.transform.position;
            RunUntil(() => player.GetCurrentBuffID() != BuffID.None, 1);
            // One more step lets the box's removal take effect before it is checked.
            Host.Step();
            Assert.True(TNetItem.Current == null);

            // 10.5 of running is enough for the buff to run out.
            Host.Run(10.5f);
            Assert.Equal(BuffID.None, player.GetCurrentBuffID());
        }

        [Fact]
        public void ADeathScoresForTheLastColliderInPersonalMode()
        {
            // With this seed the online button joins the first map, whose online scene plays the personal mode.
            Random.InitState(0);
            TNetPlayer player = joinMatch();
            Vector3 position = player.controller.myRigidbody.position;
            // The other car spawns 5 units ahead of the player.
            TNetPlayer other = createOther(position + player.controller.myTransform.forward * 5);
            RunUntil(() => other.isOnTheGround, 5);

            // The other car is pushed back along the player's forward at 10, so it hits the player
            // and becomes the last collider.
            other.controller.myRigidbody.velocity = -player.controller.myTransform.forward * 10;
            Host.Run(1);
            // (100, -12, 100) puts the player off the map and low, which ends in the Death state.
            player.controller.myRigidbody.position = new Vector3(100, -12, 100);
            RunUntil(() => player.GetCurrentStateID() == StateID.Death, 5);

            // The kill is scored for the other player, and the dying player's score stays 0.
            Assert.Equal(1, other.score);
            Assert.Equal(0, player.score);
        }

        [Fact]
        public void ADeathScoresForTheOtherTeamInTeamMode()
        {
            // With the test's seed the online button joins the second map, whose online scene plays the team mode.
            TNetPlayer player = joinMatch();

            player.controller.myRigidbody.position = new Vector3(100, -12, 100);
            RunUntil(() => player.GetCurrentStateID() == StateID.Death, 5);

            // In team mode the point goes to the blue team score and not to the red.
            Assert.Equal(1, TNetGameManager.GetInstance().blueTeamScore);
            Assert.Equal(0, TNetGameManager.GetInstance().redTeamScore);
        }

        [Fact]
        public void FallingOutResetsToASpawnPointAfterThreeSeconds()
        {
            TNetPlayer player = joinMatch();

            player.controller.myRigidbody.position = new Vector3(100, -12, 100);
            RunUntil(() => player.GetCurrentStateID() == StateID.Death, 5);
            // 3.5 of running covers the three-second reset.
            Host.Run(3.5f);

            Assert.NotEqual(StateID.Death, player.GetCurrentStateID());
            Assert.False(player.isOutTheBoundary);
            // The player must be back within 30 units of the origin, far from where it fell at
            // (100, -12, 100).
            Assert.True(player.controller.myRigidbody.position.sqrMagnitude < 30 * 30);
        }
    }
}
