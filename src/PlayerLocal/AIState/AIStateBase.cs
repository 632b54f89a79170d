/*
 * Common base for the AI states; it gives each state the AI that owns it, so the state can read
 * its player, opponent and timing ranges.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.PlayerLocal.Action;
namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// AI 状态基类
    /// </summary>
    public abstract class AIStateBase : FSMState<AITransitionID, AIStateID>
    {
        public AI ai;
        public AIStateBase(AI ai)
        {
            this.ai = ai;
        }
    }
}
