/*
 * Holds a missile in its ready phase for a random time with its attack route visible, then
 * requests the ReadyComplete transition; leaving the state hides the route again.
 */
using Assets.Game.Scripts.GameLogicSystem.MissileState;
using Assets.Game.Scripts.GameMode;
using DG.Tweening;
using System;
using UnityEngine;
using ELROREL.Core;
using ELROREL.Core.Manager;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.GameLogicSystem.MissileState
{
    public class ReadyState : MissileStateBase
    {
        private float _readyTimer;
        private float _readyDuration;

        public ReadyState(Missile missile) : base(missile)
        {
            id = StateID.Ready;
        }

        public override void Enter()
        {
            _readyTimer = 0f;
            // The duration is drawn anew on each entry, and the float overload of Random.Range can
            // return either bound.
            _readyDuration = UnityEngine.Random.Range(missile.readyMinTime, missile.readyMaxTime);
            missile.gam_AttackRoute.SetActive(true);
        }

        public override void Execute(float deltaTime)
        {
            // The check comes before deltaTime is added, so the transition is requested on the
            // frame after the timer reaches the duration.
            if (_readyTimer>=_readyDuration)
            {
                missile.PerformTransition(TransitionID.ReadyComplete);
            }
            _readyTimer += deltaTime;
        }

        public override void Exit()
        {
            missile.gam_AttackRoute.SetActive(false);
        }

        public override bool MessageHandler(FSMMessage message)
        {
            return false;
        }
    }
}
