/*
 * Runs the lower decorate panel: the category list, the furniture chooser, the unlock panel with
 * its buy button, and the door to the next room. Init rebuilds the category buttons for DataBase's
 * current room and also runs on side-mission room changes. Show keeps exactly one of the list and
 * the chooser visible and hides the unlock panel. When a door click is allowed, it runs the
 * before-hooks, then waits for the tween animator's finish callbacks to advance the room, rebuild
 * the models and list, and run the after-hooks.
 */
using System;
using UnityEngine;

namespace Cultivate
{
    public class UILowerDecorate : MonoBehaviour
    {
        [SerializeField]
        private GameObject categoryList;
        [SerializeField]
        private GameObject unlockPanel;
        [SerializeField]
        private GameObject unlockIcon;
        [SerializeField]
        private GameObject doorOpen;
        [SerializeField]
        private UILabel buyButton;
        [SerializeField]
        private UIFurnitureHelper furnitureHelper;
        [SerializeField]
        private BoxCollider door;
        [SerializeField]
        private UITweenAnimator uiTweenAnimator;

        private int unlockCategoryId;
        private Action beforeEnterRoom;
        private Action afterEnterRoom;

        public Vector3 UnlockContent
        {
            get { return unlockPanel.transform.position; }
        }

        public GameObject UnlockIconGo
        {
            get { return unlockIcon; }
        }

        private void Awake()
        {
            // Reparenting puts the buy button and icon under the unlock panel and the open-door
            // sprite under the door, so each hides with its parent.
            buyButton.transform.SetParent(unlockPanel.transform);
            unlockIcon.transform.SetParent(unlockPanel.transform);
            doorOpen.transform.SetParent(door.transform);
            // Buys whichever category ShowFurnitureCategoryUnlock stored last.
            UIEventListener.Get(buyButton.gameObject).onClick = go => PurchaseHandler.Instance.PurchaseFurnitureCategory(unlockCategoryId);
            UIEventListener.Get(door.gameObject).onClick = OnDoorClick;
            // The static event would otherwise keep calling Init on a destroyed panel, which is
            // why OnDestroy removes it.
            SideMissionLine.SideMissionChangeRoom += Init;
        }

        private void OnDestroy()
        {
            SideMissionLine.SideMissionChangeRoom -= Init;
        }

        public void Init()
        {
            // Old buttons go first; their destruction is deferred, which
            // UIFurnitureCategory.OnDestroy allows for.
            Clean();
            foreach (FurnitureCategory category in Blackboard.Instance.GetRoom(DataBase.Instance.CurrentRoomID).categories)
            {
                GameObject button = NGUITools.AddChild(categoryList);
                button.name = "Category_" + category.id;
                button.AddComponent<UIFurnitureCategory>().Init(category.id);
            }
            // The returned callback is invoked at once, so the list shows without waiting.
            ShowFurnitureCategoryHelper()();
        }

        public void Clean()
        {
            // Passing true includes inactive buttons.
            foreach (UIFurnitureCategory category in categoryList.GetComponentsInChildren<UIFurnitureCategory>(true))
            {
                Destroy(category.gameObject);
            }
        }

        /// <summary>
        /// Returned as a callback so callers choose when the panel switches; Init invokes it
        /// immediately.
        /// </summary>
        public EventDelegate.Callback ShowFurnitureCategoryHelper()
        {
            return () => Show(categoryList);
        }

        public EventDelegate.Callback ShowFurnitureHelper(int categoryId)
        {
            // The chooser is filled now; only the panel switch waits for the callback.
            furnitureHelper.Set(categoryId);
            return () => Show(furnitureHelper.gameObject);
        }

        private void Show(GameObject panel)
        {
            categoryList.SetActive(panel == categoryList);
            furnitureHelper.gameObject.SetActive(panel != categoryList);
            unlockPanel.SetActive(false);
            RefreshDoor();
        }

        // Its buy button shows the price.
        public void ShowFurnitureCategoryUnlock(UIFurnitureCategory category)
        {
            unlockCategoryId = category.CategoryID;
            FurnitureCategory data = Blackboard.Instance.GetCategory(unlockCategoryId);
            // The label reads Free, or the price followed by the type name, such as 300 Coin for a
            // price of 300 in coins.
            buyButton.text = data.dataType == DataType.Free ? "Free" : data.price + " " + data.dataType;
            unlockPanel.SetActive(true);
        }

        public void SetDoorActive(bool active)
        {
            door.gameObject.SetActive(active);
        }

        public void SetDoorColliderEnabled(bool enabled)
        {
            // Turns off the BoxCollider; OnDoorClick also refuses clicks while it is off.
            door.enabled = enabled;
        }

        // The door opens when the room is complete and another room follows.
        public void RefreshDoor()
        {
            // With four rooms, indexes 0 to 2 can open the door and index 3 cannot. A room absent
            // from roomsOrder gives -1, which also passes.
            doorOpen.SetActive(DataBase.Instance.HasCurrentRoomCompleted() &&
                Blackboard.Instance.roomsOrder.FindIndex(r => r.id == DataBase.Instance.CurrentRoomID) < Blackboard.Instance.roomsOrder.Count - 1);
        }

        private void OnDoorClick(GameObject go)
        {
            // Refreshed first so the check below sees the current completion state.
            RefreshDoor();
            if (!door.enabled || !doorOpen.activeSelf)
            {
                return;
            }
            if (beforeEnterRoom != null)
            {
                beforeEnterRoom();
            }
            // The next room once the panels' out-tween has finished.
            EventDelegate.Add(uiTweenAnimator.onFinished, EnterNextRoom);
        }

        /// <summary>
        /// Runs once per door click, because UITweenAnimator clears its finish list before
        /// executing it. The room advances, ModelsManager shows it, the list is rebuilt, and then
        /// the after-hooks run.
        /// </summary>
        private void EnterNextRoom()
        {
            DataBase.Instance.NextRoom();
            DecorateSystem.Instance.EnterRoom();
            Init();
            if (afterEnterRoom != null)
            {
                afterEnterRoom();
            }
        }

        /// <summary>
        /// Hooks combine as multicast delegates, and removing one takes an equal delegate to the
        /// one added.
        /// </summary>
        public void AddDoorBeforeEnterRoom(Action action)
        {
            beforeEnterRoom += action;
        }

        public void AddDoorAfterEnterRoom(Action action)
        {
            afterEnterRoom += action;
        }

        public void RemoveDoorBeforeEnterRoom(Action action)
        {
            beforeEnterRoom -= action;
        }

        public void RemoveDoorAfterEnterRoom(Action action)
        {
            afterEnterRoom -= action;
        }
    }
}
