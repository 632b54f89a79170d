/*
 * Charges at the chosen opponent for a fixed time. It turns toward the opponent's rigidbody
 * position and pushes forward only once it faces the opponent within 10 degrees. The target
 * position and the collision flag are refreshed about every 0.1 seconds. The state returns to
 * standby on time-out, or when the opponent is null or cannot be collided with.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.PlayerLocal.Action;

namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// 撞击状态
    /// </summary>
    public class CrashOpponentState : AIStateBase
    {
        FaceToTarget _faceToTarget;
        Forward _forward;

        float _timer;
        float _duration;

        float _resetTimer;
        bool _isCanCollision;
        public CrashOpponentState(AI ai) : base(ai) { this.id = AIStateID.CrashOpponent; }
        public override void Enter()
        {
            // Reads ai.opponent directly, so standby must have called SetOpponent before this
            // state is entered.
            _faceToTarget = new FaceToTarget(ai.player, ai.opponent.myController.myRigidbody.position, 10f);
            _forward = new Forward(ai.player);

            _timer = 0;
            // With the default 3 to 3 range this is exactly 3 seconds.
            _duration = UnityEngine.Random.Range(ai.crashMinTime, ai.crashMaxTime);

            _resetTimer = 0;
            _isCanCollision = ai.opponent.IsCanCollision();
        }
        public override void Execute(float deltaTime)
        {
            if (ai.opponent != null && _isCanCollision)
            {
                if (_timer < _duration)
                {
                    _timer += deltaTime;

                    // _resetTimer grows only on ticks that do not refresh. At 60 fps, about 0.0167
                    // s a tick, it passes 0.1 after six ticks and the refresh runs on the seventh.
                    if (_resetTimer >= 0.1f)
                    {
                        _resetTimer = 0;
                        _isCanCollision = ai.opponent.IsCanCollision();
                        _faceToTarget.targetPosition = ai.opponent.myController.myRigidbody.position;
                    }
                    else
                    {
                        _resetTimer += deltaTime;
                    }


                    // Forward runs only on ticks where FaceToTarget reports the heading is within
                    // its threshold, so the car turns first and drives after.
                    if (_faceToTarget.Execute(deltaTime))
                    {
                        _forward.Execute(deltaTime);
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
    }
}
