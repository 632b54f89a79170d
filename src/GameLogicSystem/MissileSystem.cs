/*
 * Spawns waves of missiles around the map and keeps a stack-based pool of missile instances. Awake
 * fills the pool up front. While the game is unpaused, Update counts up to brushTimeInterval. It
 * then launches a random number of missiles from a circle around the map centre toward random
 * points near weighted player brush points, and plays one warning sound per wave. GetMissile
 * reuses pooled instances before instantiating new ones, and ReturnMissile pushes them back.
 */
using Assets.Game.Scripts.GameLogicSystem.MissileState;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using ELROREL.Core;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.GameLogicSystem
{
    [AddComponentMenu("Game/GameLogicSystem/MissileSystem")]
    public class MissileSystem : MonoBehaviour
    {
        public GameObject prefab_Missile;
        public int preCreateNumber;

        public float brushTimeInterval;
        public float brushDistance;
        public int brushMinNumber;
        public int brushMaxNumber;
        public Vector3 offset;

        public AudioClip sound_MissileWarning;

        private float _brushTimer;
        private Stack<Missile> _missilePool=new Stack<Missile>(); 

        protected void Awake()
        {
            List<Missile> list=new List<Missile>();
            for (int i = 0; i < preCreateNumber; i++)
            {
                list.Add(GetMissile());
            }
            // Every missile is taken out before any is returned, so each pass creates a new
            // instance instead of reusing the same pooled one; Disappear hands each back to the pool.
            for (int i = list.Count-1; i >= 0; i--)
            {
                list[i].Disappear();
            }
        }

        protected void Update()
        {
            // BaseGameMode.IsPause also reports true when no game mode exists, so nothing spawns
            // and the timer stays frozen until a mode is running.
            if (BaseGameMode.IsPause())
            {
                return;
            }

            // The wave frame resets the timer without adding deltaTime, so each interval runs one
            // frame past brushTimeInterval.
            if (_brushTimer>=brushTimeInterval)
            {
                _brushTimer = 0;

                // The int overload excludes its upper bound, hence the +1: with min 2 and max 4
                // the wave holds 2, 3 or 4 missiles.
                int randomNumber = UnityEngine.Random.Range(brushMinNumber, brushMaxNumber + 1);
                for (int i = 0; i < randomNumber; i++)
                {
                    // Rotating forward about the up axis gives a point on a horizontal circle of
                    // radius brushDistance around the map centre.
                    Vector3 startPosition =
                        Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up) * Vector3.forward * brushDistance;
                    startPosition += GetMapCenterPosition() + offset;

                    Vector3 targetPosition = GetRandomMapPosition() + offset;
                    Quaternion randomRotation = Quaternion.LookRotation(targetPosition - startPosition);
                    GetMissile().Appear(startPosition, randomRotation);
                }
 
                // Played once per wave, even when the wave size comes out as zero.
                gbb.GetSoundManager.PlayEF(sound_MissileWarning, 1f, 1f);
            }
            else
            {
                _brushTimer += Time.deltaTime;
            }
        }

        public Missile GetMissile()
        {
            Missile missile = null;

            if (_missilePool.Count>0)
            {
                missile = _missilePool.Pop();
            }
            else
            {
                missile = createNewMissile();
            }

            return missile;
        }

        public void ReturnMissile(Missile missile)
        {
            _missilePool.Push(missile);
        }

        /// <summary>
        /// Picks a random point within the radius of a weighted brush point, offsetting only x and
        /// z so the height stays that of the brush point; without a mode or map manager it returns
        /// the origin.
        /// </summary>
        public Vector3 GetRandomMapPosition()
        {
            if(BaseGameMode.Instance==null|| BaseGameMode.Instance.mapManager==null)
            {
                return Vector3.zero;
            }

            BrushPoint bp = BaseGameMode.Instance.mapManager.RandomGetPlayerBrushPointByWeight();
            Vector2 v = UnityEngine.Random.insideUnitCircle * bp.radius;
            Vector3 position = bp.position;
            position.x += v.x;
            position.z += v.y;
            return position;
        }

        private Missile createNewMissile()
        {
            var missile = Instantiate(prefab_Missile).GetComponent<Missile>();
            // The back-reference is set before the instance is handed out.
            missile.missileSystem = this;
            return missile;
        }

        public static Vector3 GetMapCenterPosition()
        {
            if(BaseGameMode.Instance==null||BaseGameMode.Instance.mapManager==null)
            {
                return Vector3.zero;
            }

            return BaseGameMode.Instance.mapManager.centerPosition;
        }
    }
}
