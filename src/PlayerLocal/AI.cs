/*
 * Drives a computer-controlled Player through a five-state machine: standby, seek opponent, seek
 * item, crash into opponent and flee. The constructor wires each state's transitions so that every
 * state other than standby has a way back to standby. The owner calls Update each tick, which runs
 * the current state. The states call back into PerformTransition, GetOpponent, SetOpponent and
 * GetItem, and read the timing ranges and opponent stored here, so these public fields are state
 * shared between the AI and its states.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.PlayerLocal.AIState;
using System.Collections.Generic;
using Assets.Game.Scripts.Item;

namespace Assets.Game.Scripts.PlayerLocal
{
    public class AI
    {
        public Player player;
        public bool isNeedDiscoveryItem;
        /// <summary>
        /// Chance from 0 to 1, rolled each time standby ends. It has no initializer, so it is 0
        /// unless assigned, and an AI at 0 never flees.
        /// </summary>
        public float fleeProbability; //AI每次待机状态下逃跑的概率

        public float standbyMinTime = 2f; //待机最小时间
        public float standbyMaxTime = 6f; //待机最大时间

        public float seekMinTime = 10f; //寻找最小时间
        public float seekMaxTime = 15f; //寻找最大时间

        /// <summary>
        /// Equal bounds make every crash attempt last exactly 3 seconds unless these are changed.
        /// </summary>
        public float crashMinTime = 3f; //撞击最小时间
        public float crashMaxTime = 3f; //撞击最大时间

        /// <summary>
        /// These two have no initializer, so both stay 0 until set; FleeState draws its duration
        /// between them.
        /// </summary>
        public float fleeMinTime; //逃跑最小时间
        public float fleeMaxTime; //逃跑最大时间

        /// <summary>
        /// Set by standby through SetOpponent and read by the seek-opponent and crash states.
        /// </summary>
        public Player opponent;

        /// <summary>
        /// Holds the five states below; each state gets its transition-to-state pairs through
        /// AddTransition before it is added here.
        /// </summary>
        protected FSMSystem<AIStateBase, AITransitionID, AIStateID> fsmSystem;
        StandbyState _standbyState;
        SeekOpponentState _seekOpponentState;
        SeekItemState _seekItemState;
        CrashOpponentState _crashOpponentState;
        FleeState _fleeState;
        /// <summary>
        /// Each state is built with this AI, given its transition pairs and then registered;
        /// Standby is made current only after all five are registered.
        /// </summary>
        public AI(Player player)
        {
            this.player = player;
            fsmSystem = new FSMSystem<AIStateBase, AITransitionID, AIStateID>(); //创建状态管理系统
            _standbyState = new StandbyState(this);

            _standbyState.AddTransition(AITransitionID.DiscoveryOpponent, AIStateID.SeekOpponent); //待机=》寻找者
            _standbyState.AddTransition(AITransitionID.DiscoveryItem, AIStateID.SeekItem); //待机=》寻找道具
            _standbyState.AddTransition(AITransitionID.NoOpponent, AIStateID.Standby); //待机=》待机
            _standbyState.AddTransition(AITransitionID.Fear, AIStateID.Flee); //待机=》逃跑

            _seekOpponentState = new SeekOpponentState(this);
            _seekOpponentState.AddTransition(AITransitionID.CanCrash, AIStateID.CrashOpponent);// 寻找目标=》撞击目标
            _seekOpponentState.AddTransition(AITransitionID.NeedReset, AIStateID.Standby);// 寻找目标=》待机
            _seekOpponentState.AddTransition(AITransitionID.NoOpponent, AIStateID.Standby);// 寻找目标=》待机

            _seekItemState = new SeekItemState(this);
            _seekItemState.AddTransition(AITransitionID.FollowPathComplete, AIStateID.Standby);// 寻找道具=》待机
            _seekItemState.AddTransition(AITransitionID.NoItem, AIStateID.Standby);// 寻找道具=》待机

            _crashOpponentState = new CrashOpponentState(this);
            _crashOpponentState.AddTransition(AITransitionID.NeedReset, AIStateID.Standby);// 撞击目标=》待机
            _crashOpponentState.AddTransition(AITransitionID.NoOpponent, AIStateID.Standby);// 撞击目标=》待机


            _fleeState = new FleeState(this);
            _fleeState.AddTransition(AITransitionID.NeedReset, AIStateID.Standby); //逃跑 =》待机
            _fleeState.AddTransition(AITransitionID.FollowPathComplete, AIStateID.Standby); //逃跑 =》待机
            
            fsmSystem.AddState(_standbyState);
            fsmSystem.AddState(_seekOpponentState);
            fsmSystem.AddState(_seekItemState);
            fsmSystem.AddState(_crashOpponentState);
            fsmSystem.AddState(_fleeState);

            fsmSystem.currentState = _standbyState; //头一个运行状态

        }
        
        public void Update(float deltaTime)
        {
            // The states' timers advance only by the deltaTime passed in here.
            fsmSystem.Update(deltaTime);
        }
        /// <summary>
        /// Called by the states from inside their own Execute to follow one of the pairs registered
        /// in the constructor.
        /// </summary>
        public void PerformTransition(AITransitionID tid)
        {
            fsmSystem.PerformTransition(tid);
        }
        /// <summary>
        /// Picks at random from the person-player collision list after removing this AI's own
        /// player, and returns null if no candidate is left.
        /// </summary>
        public Player GetRandomPersonOpponent()
        {
            List<Player> tempPersonPlayerList = Player.GetCanCollisionPersonPlayerList();
            if (tempPersonPlayerList.Contains(player))
            {
                tempPersonPlayerList.Remove(player);
            }
            if (tempPersonPlayerList.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so with 3 candidates the
                // index is 0, 1 or 2.
                return tempPersonPlayerList[Random.Range(0, tempPersonPlayerList.Count)];
            }
            return null;
        }
        /// <summary>
        /// Same picking rule as above, but over every player that can collide.
        /// </summary>
        public Player GetRandomOpponent()
        {
            List<Player> tempPlayerlist = Player.GetCanCollisionPlayerList();
            if (tempPlayerlist.Contains(player))
            {
                tempPlayerlist.Remove(player);
            }
            if (tempPlayerlist.Count > 0)
            {
                return tempPlayerlist[Random.Range(0, tempPlayerlist.Count)];
            }
            return null;
        }
        /// <summary>
        /// 选择对手
        /// </summary>
        /// <returns></returns>
        public Player GetOpponent()
        {
            // There are three cases. If all computers must target person players, only those are
            // tried and the result can be null. Otherwise a player flagged aimAtPersonPlayer tries
            // person players first and falls back to any player. Failing both, any collidable
            // player is picked.
            Player temp = null;
            if (Player.AllComputerTargetIsPerson)
            {
                temp = this.GetRandomPersonOpponent();
            }
            else
            {
                if (player.aimAtPersonPlayer)
                {
                    temp = this.GetRandomPersonOpponent();
                    if (temp == null)
                    {
                        temp = this.GetRandomOpponent();
                    }
                }
                else
                {
                    temp = this.GetRandomOpponent();
                }
            }

            return temp;
        }
        public void SetOpponent(Player opponent)
        {
            this.opponent = opponent;
        }
        /// <summary>
        /// 获取道具
        /// </summary>
        /// <returns></returns>
        public Assets.Game.Scripts.Item.Item GetItem()
        {
            // Returns the single item ItemManager currently holds; standby and seek-item compare
            // it with null to decide whether an item exists.
            return ItemManager.Instance.item;
        }
    }
}
