/*
 * Builds the decorate room as plain GameObjects and moves its camera. DecorateSystem.EnterRoom
 * hands DataBase's current room id to the ModelsManager singleton. ShowRoom then replaces the
 * previous RoomModel with a new one that holds a child per furniture category. Later lookups by
 * category id search only that current room. The roomCamera transform is shared by ShowRoom, the
 * coroutine mover, the screen projection and RoomModel's photo steps, so it must be assigned
 * before any of them runs.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cultivate
{
    public class DecorateSystem
    {
        private static DecorateSystem _instance;
        public static DecorateSystem Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DecorateSystem();
                }
                return _instance;
            }
        }

        public void EnterRoom()
        {
            ModelsManager.Instance.ShowRoom(DataBase.Instance.CurrentRoomID);
        }
    }

    // Art is missing: blank objects stand for the room and its camera.
    public class ModelsManager : MonoBehaviour
    {
        private static ModelsManager _instance;
        public static ModelsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The getter never searches the scene: the first access makes a new GameObject
                    // named ModelsManager with this component on it.
                    _instance = new GameObject("ModelsManager").AddComponent<ModelsManager>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The local position the camera returns to on every room change, and when auto-move finds
        /// no model; RoomModel also takes its x and y for photos.
        /// </summary>
        public static readonly Vector3 cameraHome = new Vector3(2f, 1f, -10f);
        public Transform roomCamera;
        public RoomModel CurrentRoomModel { get; private set; }

        public void ShowRoom(int roomId)
        {
            if (CurrentRoomModel != null)
            {
                // Asking for the room already shown keeps it as it is, camera position included.
                if (CurrentRoomModel.id == roomId)
                {
                    return;
                }
                // Destroy is deferred to the end of the frame, but CurrentRoomModel is reassigned
                // below, so lookups already see the new room.
                Destroy(CurrentRoomModel.gameObject);
            }
            GameObject go = new GameObject("Room_" + roomId);
            go.transform.SetParent(transform);
            CurrentRoomModel = go.AddComponent<RoomModel>();
            CurrentRoomModel.id = roomId;
            // Categories are laid out along x two units apart in list order, for example at 0, 2
            // and 4 for three categories.
            int x = 0;
            foreach (FurnitureCategory category in Blackboard.Instance.GetRoom(roomId).categories)
            {
                GameObject model = new GameObject("Category_" + category.id);
                model.transform.SetParent(go.transform);
                model.transform.localPosition = new Vector3(x, 0f, 0f);
                x += 2;
                model.AddComponent<FurnitureModel>().categoryId = category.id;
                // The helper's UIPoint sits one unit above the model's origin.
                model.AddComponent<FurnitureModelHelper>().UIPoint.localPosition = new Vector3(0f, 1f, 0f);
            }
            roomCamera.localPosition = cameraHome;
        }

        public FurnitureModelHelper GetFurnitureModelHelper(int categoryId)
        {
            FurnitureModel model = GetFurnitureModel(categoryId);
            // Null when the current room has no model for that category.
            return model != null ? model.GetComponent<FurnitureModelHelper>() : null;
        }

        FurnitureModel GetFurnitureModel(int categoryId)
        {
            // Searches only the current room, so ShowRoom must have run first; Array.Find returns
            // null when no child matches.
            return Array.Find(CurrentRoomModel.GetComponentsInChildren<FurnitureModel>(), m => m.categoryId == categoryId);
        }

        public bool GetRoomCameraActivate()
        {
            return roomCamera.gameObject.activeSelf;
        }

        public void SetRoomCameraActivate(bool active)
        {
            roomCamera.gameObject.SetActive(active);
        }

        // The camera sees 10 units of height around its own x and y.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Pixels per unit is Screen.height / 10. On 1920x1080 that is 108, so a point 2 units
            // right and 1 up from the camera maps to (1176, 648); z is the depth difference at the
            // same scale.
            Vector3 d = (position - roomCamera.position) * (Screen.height / 10f);
            return new Vector3(Screen.width * 0.5f + d.x, Screen.height * 0.5f + d.y, d.z);
        }

        public void RoomCameraAutoMove(int categoryId, Action onFinished)
        {
            FurnitureModel model = GetFurnitureModel(categoryId);
            // The target is one unit above and five units toward -z from the model; with no model
            // for the category, the camera goes back to cameraHome.
            StartCoroutine(MoveCamera(model != null ? model.transform.position + new Vector3(0f, 1f, -5f) : cameraHome, onFinished));
        }

        private IEnumerator MoveCamera(Vector3 to, Action onFinished)
        {
            Vector3 from = roomCamera.localPosition;
            // Half a second of linear motion driven by frame time. The camera then snaps exactly
            // to the target and onFinished is called without a null check, so callers pass an
            // action.
            for (float t = 0f; t < 0.5f; t += Time.deltaTime)
            {
                roomCamera.localPosition = Vector3.Lerp(from, to, t / 0.5f);
                yield return null;
            }
            roomCamera.localPosition = to;
            onFinished();
        }
    }
}
