/*
 * Wanders by driving forward all the time while turning one way for a random 0.5 to 1.5 seconds,
 * then rolling a new duration and direction.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal.Action
{
    /// <summary>
    /// 随机移动
    /// </summary>
    public class RandomMove : ActionBase
    {
        Forward _forward;

        bool _isChange;
        float _timer;
        float _duration;
        public RandomMove(Player player) : base(player) 
        {
            _forward = new Forward(player);
            change();
        }
        public override bool Execute(float deltaTime)
        {
            // Forward is called on every tick, and it checks by itself whether the player is on
            // the ground.
            _forward.Execute(deltaTime);
            // The turn timer advances only while the player is grounded, so time in the air does
            // not count toward the current turn.
            if(player.GetIsOnTheGround())
            {
                if (_timer < _duration)
                {
                    _timer += deltaTime;
                    // Taking the absolute value caps spin in both directions, whichever way the
                    // current turn goes.
                    if (Mathf.Abs(player.myController.myRigidbody.angularVelocity.y) < player.GetCurrentMaxSteeringVelocity())
                    {
                        if (_isChange)
                        {
                            player.myController.myRigidbody.AddRelativeTorque(Vector3.up * player.GetCurrentSteeringForce());
                        }
                        else
                        {
                            player.myController.myRigidbody.AddRelativeTorque(Vector3.up * -player.GetCurrentSteeringForce());
                        }
                    }
                }
                else
                {
                    change();
                }
            }
          
            // Reports done on every tick, as Forward does; the caller decides when to stop.
            return true;
        }
        void change()
        {
            _timer = 0;
            _duration =Random.Range(0.5f,1.5f);
            // A new direction is chosen each time a turn starts: positive torque half of the time,
            // negative torque otherwise.
            _isChange = Random.value < 0.5f;
        }
    }
}
