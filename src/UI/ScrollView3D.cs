using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Car carousel of UISelectCar: one entry per id of the list, side by side under content. An
    /// id with no car model is the RANDOM entry and shows the dice. Dragging it (NGUI's OnPress and
    /// OnDrag messages to this object) or the arrow buttons bring another entry to the front, which
    /// is reported with whether it is owned.
    /// </summary>
    [AddComponentMenu("Game/UI/ScrollView3D")]
    public class ScrollView3D : ExtensionMonoBehaviour
    {
        public CarIdListModel carIdListModel;
        public Transform content;
        public GameObject but_Left;
        public GameObject but_Right;
        /// <summary>
        /// Distance between two entries.
        /// </summary>
        public float spacing = 4f;
        /// <summary>
        /// Content movement per drag unit.
        /// </summary>
        public float dragScale = 0.01f;
        /// <summary>
        /// How fast the content slides to the front entry after a release.
        /// </summary>
        public float smooth = 8f;
        /// <summary>
        /// Turn speed of the front entry, in degrees per second.
        /// </summary>
        public float rotate = 30f;

        public Action<int, bool> onChangeSelectIdHandler;

        private List<Controller> _cars = new List<Controller>();
        private int _index;
        private bool _isDragging;

        /// <summary>
        /// Builds the entries and puts the given car in front without reporting; an id not in
        /// the list puts the first entry in front.
        /// </summary>
        public void Reset(int selectCarID)
        {
            for (int i = 0; i < carIdListModel.ids.Length; i++)
            {
                createShowCar(carIdListModel.ids[i], i);
            }

            _index = Mathf.Max(0, Array.IndexOf(carIdListModel.ids, selectCarID));
            content.localPosition = getContentPosition(_index);

            UIEventListener.Get(but_Left).onPress += onLeftButtonPressHandler;
            UIEventListener.Get(but_Right).onPress += onRightButtonPressHandler;
        }

        public int Count()
        {
            return carIdListModel.ids.Length;
        }

        /// <summary>
        /// Unscaled time, since the menu may sit over a paused mode.
        /// </summary>
        void Update()
        {
            if (!_isDragging)
            {
                content.localPosition = Vector3.Lerp(content.localPosition, getContentPosition(_index), smooth * Time.unscaledDeltaTime);
            }

            if (_index < _cars.Count)
            {
                _cars[_index].myTransform.Rotate(new Vector3(0, rotate * Time.unscaledDeltaTime, 0));
            }
        }

        private Vector3 getContentPosition(int index)
        {
            return new Vector3(-index * spacing, 0, 0);
        }

        /// <summary>
        /// A display-only copy of the car, stripped of physics and effects as in UIMatching.
        /// </summary>
        private void createShowCar(int id, int index)
        {
            CarModel model = GlobalRes.Instance.GetCarModel(id);
            Controller car = Instantiate(model == null ? GlobalRes.Instance.Prefab_Dice : model.prefab).GetComponent<Controller>();
            car.myTransform.SetParent(content);
            UIManager.SetGameObjectLayer(car.myTransform, LayerMask.NameToLayer("NGUI"));
            car.myRigidbody.useGravity = false;
            car.myRigidbody.isKinematic = true;
            car.GetComponent<Collider>().enabled = false;
            strip(car.myTransform.Find("collision"));
            strip(car.myTransform.Find("effect"));
            strip(car.myTransform.Find("triggerpoint"));
            for (int i = 0; i < car.exhausts.Length; i++)
            {
                strip(car.exhausts[i].transform);
            }
            car.exhausts = new ParticleSystem[0];
            car.myTransform.localScale = Vector3.one;
            car.myTransform.localPosition = new Vector3(index * spacing, 0, 0);
            car.myTransform.localRotation = Quaternion.identity;
            _cars.Add(car);
        }

        /// <summary>
        /// Deactivated at once, so a trigger of the part can't fire before the destroy at the end of
        /// the frame.
        /// </summary>
        private void strip(Transform part)
        {
            if (part != null)
            {
                part.gameObject.SetActive(false);
                Destroy(part.gameObject);
            }
        }

        /// <summary>
        /// Brings the entry at index to the front and reports it when it changed; the index is
        /// clamped to the list.
        /// </summary>
        private void select(int index)
        {
            index = Mathf.Clamp(index, 0, carIdListModel.ids.Length - 1);
            if (index == _index)
            {
                return;
            }

            _index = index;
            int id = carIdListModel.ids[index];
            // The RANDOM entry counts as owned.
            bool isUnLock = GlobalRes.Instance.GetCarModel(id) == null || GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(id);
            if (onChangeSelectIdHandler != null)
            {
                onChangeSelectIdHandler(id, isUnLock);
            }
        }

        void OnPress(bool isPressed)
        {
            _isDragging = isPressed;
        }

        /// <summary>
        /// The content follows the drag along x; the entry nearest the front is reported as it
        /// changes, and the release slides it to the exact front.
        /// </summary>
        void OnDrag(Vector2 delta)
        {
            Vector3 position = content.localPosition;
            position.x += delta.x * dragScale;
            content.localPosition = position;

            select(Mathf.RoundToInt(-position.x / spacing));
        }

        private void onLeftButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                select(_index - 1);
            }
        }

        private void onRightButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                select(_index + 1);
            }
        }
    }
}
