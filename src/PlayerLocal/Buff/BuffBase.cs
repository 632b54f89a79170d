/*
 * Base for timed effects on a player. Enter sets the effect up, Execute ticks it and Exit undoes
 * it. Each subclass sets id in its constructor so that ID names the buff type.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    /// <summary>
    /// Buff 基类
    /// </summary>
    public abstract class BuffBase
    {
        protected BuffID id;
        public BuffID ID { get { return this.id; } }
        public Player player;

        public abstract void Enter();
        public abstract void Execute(float deltaTime);
        public abstract void Exit();

        public BuffBase(Player player)
        {
            this.player = player;
        }

    }
}
