/*
 * Waits for a random time, then picks the AI's next activity: fleeing, seeking the item, or
 * seeking an opponent. The first entry waits only 0 to 1 second. Later entries wait within the
 * AI's standby range and show a bored expression half of the time. Every other state has a
 * transition back here, so this state decides the AI's next activity each time.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Golbal;
using Assets.Game.Scripts.PlayerLocal.Action;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// 待机状态
    /// </summary>
    public class StandbyState : AIStateBase
    {
        float _timer;
        float _duration;
        /// <summary>
        /// Cleared on the first Enter and never set again, so only the first wait uses the short
        /// range.
        /// </summary>
        bool _isFirstEnterStandbyState = true;

        public StandbyState(AI ai) : base(ai) { this.id = AIStateID.Standby; }
        public override void Enter()
        {
            _timer = 0;

            if (_isFirstEnterStandbyState)
            {
                _isFirstEnterStandbyState = false;
                _duration = UnityEngine.Random.Range(0f,1f);
            }
            else
            {
                _duration = Random.Range(ai.standbyMinTime,ai.standbyMaxTime);
                if (UnityEngine.Random.value < 0.5f)
                {
                    ai.player.ShowExpression(ExpressionType.Bored);
                }
            }

        }
        public override void Execute(float deltaTime)
        {
            // The decision runs on the first tick whose timer has reached the duration; the timer
            // does not advance on that tick.
            if (_timer >= _duration)
            {
                // Flee is rolled before anything else, so with fleeProbability 0.2 about one
                // decision in five flees, whatever opponents or items exist.
                if (UnityEngine.Random.value < ai.fleeProbability)
                {
                    ai.PerformTransition(AITransitionID.Fear);
                }
                else
                {
                    // An opponent is drawn even when the item branch wins; it is stored through
                    // SetOpponent only when the opponent branch is taken.
                    Player tempOpponent = ai.GetOpponent();
                    if (ai.isNeedDiscoveryItem && ai.GetItem() != null)
                    {
                        if (tempOpponent == null)
                        {
                            ai.PerformTransition(AITransitionID.DiscoveryItem);
                        }
                        else
                        {
                            // When both an item and an opponent are available, each is chosen half
                            // of the time.
                            if (Random.value < 0.5f)
                            {
                                ai.PerformTransition(AITransitionID.DiscoveryItem);
                            }
                            else
                            {
                                ai.SetOpponent(tempOpponent);
                                ai.PerformTransition(AITransitionID.DiscoveryOpponent);
                            }
                        }
                    }
                    else
                    {
                        if (tempOpponent == null)
                        {
                            // NoOpponent leads back to Standby, which waits again before it
                            // retries.
                            ai.PerformTransition(AITransitionID.NoOpponent);
                        }
                        else
                        {
                            ai.SetOpponent(tempOpponent);
                            ai.PerformTransition(AITransitionID.DiscoveryOpponent);
                        }
                    }
                    
                }

            }
            else
            {
                _timer += deltaTime;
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
