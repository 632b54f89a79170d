using System.Collections.Generic;
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Effect;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 愤怒系统: the person's anger. Each kill by the person raises it; the person's death empties
    /// it. When it is full, the person's next collision opens the anger operation instead of a
    /// normal bump: every other player near the person is blown away, and the anger empties.
    /// </summary>
    public class AngrySystem
    {
        public const int MAX_ANGRY_VALUE = 100;
        /// <summary>
        /// Anger per kill, so five kills fill it.
        /// </summary>
        public const int ANGRY_VALUE_UP = 20;
        /// <summary>
        /// Players within this distance of the person are blown away.
        /// </summary>
        public const float ANGRY_OPERATION_RADIUS = 8f;
        public const float ANGRY_OPERATION_FORCE = 2000f;

        private static AngrySystem _Instance;
        public static AngrySystem Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new AngrySystem();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int currentAngryValue;

        private AngrySystem()
        {
        }

        /// <summary>
        /// Starts a game with no anger.
        /// </summary>
        public void Init()
        {
            currentAngryValue = 0;
        }

        /// <summary>
        /// Shows the anger on the anger bar, every frame.
        /// </summary>
        public void Tick()
        {
            UIAngrySystem.SetAngryValue(currentAngryValue, MAX_ANGRY_VALUE);
        }

        public void Dispose()
        {
            currentAngryValue = 0;
        }

        /// <summary>
        /// One kill's worth of anger, up to the full value.
        /// </summary>
        public void AngryValueUp()
        {
            currentAngryValue += ANGRY_VALUE_UP;
            if (currentAngryValue > MAX_ANGRY_VALUE)
            {
                currentAngryValue = MAX_ANGRY_VALUE;
            }
        }

        public void ResetAngryValue()
        {
            currentAngryValue = 0;
        }

        /// <summary>
        /// Blows every other living player within ANGRY_OPERATION_RADIUS of the person away from
        /// the person (they count as hit by the person, so their deaths score for the person),
        /// with the big collision effect in the person's colour and a camera shake, and empties
        /// the anger.
        /// </summary>
        public void OpenAngryOperation()
        {
            BaseGameMode mode = BaseGameMode.Instance;
            Player person = mode.personPlayer;
            currentAngryValue = 0;

            Vector3 center = person.myController.myRigidbody.position;
            List<Player> players = Player.GetNotDeathPlayerListInTheRange(center, ANGRY_OPERATION_RADIUS);
            players.Remove(person);
            for (int i = 0; i < players.Count; i++)
            {
                players[i].SetLastCollisionPlayer(person, 3f);
            }

            // Forces go through the physics queue like the normal collision knockback.
            mode.RegistPhysicsAction(() =>
            {
                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i] != null && players[i].myController != null)
                    {
                        players[i].myController.myRigidbody.AddExplosionForce(ANGRY_OPERATION_FORCE, center, ANGRY_OPERATION_RADIUS);
                    }
                }
            });

            CarPart carPart = Object.Instantiate(GlobalRes.Instance.Effect_CollisionBig, center, Quaternion.identity).GetComponent<CarPart>();
            carPart.SetColor(person.myController.mainColor);
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Collision, 1f, 1f);
            mode.mapManager.cameraManager.Shake(0.6f);
        }
    }
}
