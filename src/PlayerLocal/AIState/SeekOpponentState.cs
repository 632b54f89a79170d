/*
 * Closes in on the chosen opponent by following a navigation path that is rebuilt about every 0.5
 * seconds. It hands over to the crash state once the path is done or too short to follow. It gives
 * up and returns to standby after a random 10 to 15 seconds by default, or when the opponent is
 * null or cannot be collided with.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.PlayerLocal.Action;
using System;
using Assets.Game.Scripts.GameMode.GameMode_UnrealColor;

namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// 搜索对手状态
    /// </summary>
    public class SeekOpponentState : AIStateBase
    {
        FollowPath _followPath;

        float _timer;
        float _duration;

        float _resetPathTimer;

        bool _isCanCollision;
        public SeekOpponentState(AI ai) : base(ai) { this.id = AIStateID.SeekOpponent; }

        public override void Enter()
        {
            _timer = 0;
            _duration = UnityEngine.Random.Range(ai.seekMinTime, ai.seekMaxTime);

            resetFollowPath();
        }
        public override void Execute(float deltaTime)
        {
            if (ai.opponent != null && _isCanCollision)
            {
                if (_timer < _duration)
                {
                    _timer += deltaTime;

                    // Each rebuild replaces the FollowPath, so progress starts again at the first
                    // waypoint of the new path.
                    if (_resetPathTimer >= 0.5f)
                    {
                        resetFollowPath();
                    }
                    else
                    {
                        _resetPathTimer += deltaTime;
                    }

                    // Null means the last rebuild got a path of two points or fewer, which is
                    // treated as close enough to crash.
                    if (_followPath == null)
                    {
                        ai.PerformTransition(AITransitionID.CanCrash);
                    }
                    else
                    {
                        if (_followPath.Execute(deltaTime))
                        {
                            ai.PerformTransition(AITransitionID.CanCrash);
                        }
                    }
                }
                else
                {
                    ai.PerformTransition(AITransitionID.NeedReset);
                }
            }
            else
            {
                ai.PerformTransition(AITransitionID.NoOpponent);
            }
        }

        public override void Exit()
        {

        }
        public override bool MessageHandler(FSMMessage message)
        {
            return false;
        }

        /// <summary>
        /// Refreshes the collision flag and builds a new path from the player's rigidbody position
        /// to the opponent's.
        /// </summary>
        void resetFollowPath()
        {
            _resetPathTimer = 0;
            _isCanCollision = ai.opponent.IsCanCollision();
            if (_followPath != null)
            {
                _followPath = null;
            }

            
            Vector3[] paths = Player.GetPath(ai.player.myController.myRigidbody.position, ai.opponent.myController.myRigidbody.position);
            // The last point is dropped: 4 points give a 3-point FollowPath, while 1 or 2 points
            // leave _followPath null.
            if (paths.Length > 2)
            {
                Vector3[] temp = new Vector3[paths.Length - 1];
                for (int i = 0; i < temp.Length; i++)
                {
                    temp[i] = paths[i];
                }
                _followPath = new FollowPath(ai.player, temp);
            }

        }
    }
}
