/*
 * Base for small steering behaviours: Execute runs one tick on the player and returns true once
 * the behaviour counts as done.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal.Action
{
    /// <summary>
    /// AI 行为基类
    /// </summary>
    public abstract class ActionBase
    {
        public Player player;
        public abstract bool Execute(float deltaTime);
        public ActionBase(Player player)
        {
            this.player = player;
        }
    }

}
