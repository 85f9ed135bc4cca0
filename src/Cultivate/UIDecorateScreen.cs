/*
 * Drives the room-decoration screen: it tweens its panels in and out through one shared
 * UITweenAnimator and keeps an outer state that decides when the mask collider is on. It reacts to
 * furniture-category clicks, model clicks, purchases, room changes and room completion raised by
 * other components. Show and GainFocus tween the panels in first, and only the tween's finish
 * callback runs the follow-up work: queueing popups and UIGuildNotify checks. ShowTotalTween and
 * ToggleOther set UIDecorateSystem.Instance.isAnimating to true; only the callback they wrap sets
 * it back to false, so with a null callback it stays true. Handlers are attached in OnEnable and
 * detached in OnDisable.
 */
using System;
using UnityEngine;

namespace Cultivate
{
    public class UIDecorateScreen : UIBaseScreen
    {
        /// <summary>
        /// Only Animating turns the mask collider on, through SetOuterState. Shotting lasts while
        /// photo mode is open, and InnerHide while the furniture helper has replaced the other
        /// panels.
        /// </summary>
        public enum OuterState
        {
            Normal,
            Animating,
            Shotting, 
            InnerHide,
            Hide
        }

        /// <summary>
        /// Set to Unlock while the category unlock panel is shown, to Buttom while the furniture
        /// helper is shown, and back to Normal when the helper closes.
        /// </summary>
        public enum InnerState
        {
            Normal,
            Unlock,
            Buttom
        }



        #region 字段
        /// <summary>
        /// Starts at Hide, so the first SetOuterState(Animating) in Show is a real change and turns
        /// the mask on.
        /// </summary>
        private OuterState outerState = OuterState.Hide;
        private InnerState innerState = InnerState.Normal;

        /// <summary>
        /// Enabled while the outer state is Animating, and also set directly by GainFocus during
        /// its Hide tween.
        /// </summary>
        [SerializeField]
        private BoxCollider mask;

        [SerializeField]
        private GameObject PuzzleButton;
        [SerializeField]
        private GameObject ChestButton;

        [SerializeField]
        private UICameraShot                ShotButton;
        [SerializeField]
        private UITweenAnimator             uiTweenAnimator;
        [SerializeField]
        private UILowerDecorate             uiLowerDecorate;
        [SerializeField]
        private Multiple                    multiple;
        [SerializeField]
        private Transform                   play;
        [SerializeField]
        private Transform                   coin;
        [SerializeField]
        private Transform star;
        [SerializeField]
        private Transform map;
        [SerializeField]
        private Transform multipleScore;

        /// <summary>
        /// The room that CheckMissionButtonShow handles separately, where the mission button stays
        /// up while side missions remain; the serialized value overrides this default.
        /// </summary>
        [SerializeField]
        private int lastRoomId = 40001;

        /// <summary>
        /// Set only here, so both click handlers cancel UIGuildNotify every time.
        /// </summary>
        private bool isInGuilding = true;
        /// <summary>
        /// Shown only once the Start step 0 is finished; CheckGuildForStart reapplies this on every
        /// enable, and null entries are skipped.
        /// </summary>
        [SerializeField]private GameObject[] hideWhenStartGuild;
        [SerializeField] private GameObject missionButton;
        /// <summary>
        /// Registers four transforms with UIGuildNotify once per instance; Unity runs Awake before
        /// the first OnEnable.
        /// </summary>
        private void Awake()
        {
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Start, 0, 3, play);
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Once, 0, 1, PuzzleButton.transform);
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Once, 1, 0, ChestButton.transform);
            UIGuildNotify.Instance.SetTarget(UIGuildNotify.Type.Once, 3, 0, missionButton.transform);
        }

        public override void Init()
        {
            base.Init();
            // Resets the count that InShowAfterTween compares before incrementing: the first show
            // after Init sees 0 and the second sees 1.
            _showTimes = 0;
            outerState = OuterState.Hide;
            innerState = InnerState.Normal;
            // These three buttons start hidden, and only RefreshShotButton and RefreshGuild turn
            // them back on.
            ChestButton.SetActive(false);
            PuzzleButton.SetActive(false);
            ShotButton.gameObject.SetActive(false);
            // Caches the current game-over count, so the subscribe and trial-role popups fire only
            // after that count changes past this value.
            _lastGameoverScreenShowCountForTrailRole = GameDataInfo.Instance.gameOverScreenShowCount;
            _lastGameoverScreenShowCountForSubscribe = GameDataInfo.Instance.gameOverScreenShowCount;
             // UpdateTips runs again whenever the notification observer fires.
             NotificationsObserver.instance.RegisterNotificationAction(UpdateTips);
        }

        /// <summary>
        /// Shows or hides hideWhenStartGuild as a group, based on whether the Start step 0 is
        /// finished.
        /// </summary>
        private void CheckGuildForStart()
        {
            bool enableStart = UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Start, 0);
            for(int i = 0, imax = hideWhenStartGuild.Length; i < imax; i++) {
                if(hideWhenStartGuild[i] != null) {
                    hideWhenStartGuild[i].SetActive(enableStart);
                }
            }
        }

        /// <summary>
        /// Enters the room and refreshes the buttons while the panels are still hidden, then tweens
        /// them in. InShowAfterTween runs only after the tween ends and the state is back to
        /// Normal.
        /// </summary>
        public override void Show()
        {
            base.Show();
            DecorateSystem.Instance.EnterRoom();
            
            if (MissionButton.instance != null) {
                MissionButton.instance.CheckShowTip();
            }
            
            UpdateTips();
            uiLowerDecorate.Init();

            CheckMissionButtonShow();
            RefreshShotButton();
            SetOuterState(OuterState.Animating);
            SetInnerState(InnerState.Normal);
            // Show is the only caller that passes resetOnPlay as true.
            ShowTotalTween(true, true, () => {
                SetOuterState(OuterState.Normal);
                InShowAfterTween();
            });
        }

        /// <summary>
        /// Decides in order. In lastRoomId, the button shows while side-mission sets remain or the
        /// room is incomplete. In any other completed room it hides. In an incomplete room it shows
        /// only once category 1100 is placed, and it also starts the Once step 3 the first time.
        /// Example: another room, incomplete, with 1100 placed and step 3 not finished gives
        /// isAnimating true, Check_Once(3, 0), then the button shown.
        /// </summary>
        public void CheckMissionButtonShow()
        {
            if (DataBase.Instance.CurrentRoomID == lastRoomId) {
                if (GameDataInfo.Instance.currentSideMissionSet < SideMissions.Instance().sideMissionsArray.Length ||
                   !DataBase.Instance.HasCurrentRoomCompleted()) {
                    missionButton.SetActive(true);
                }
                else {
                    missionButton.SetActive(false);
                }
            }
            else if (DataBase.Instance.HasCurrentRoomCompleted()) {
                missionButton.SetActive(false);
            }
            else if (DataBase.Instance.HasFurnitureCatecogyPlaced(1100)) {
                if (!UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Once, 3)) {
                    // Marks the UI busy before the guide step runs; a later tween finish callback
                    // clears the flag.
                    UIDecorateSystem.Instance.isAnimating = true;
                    UIGuildNotify.Instance.Check_Once(3, 0);
                }
                missionButton.SetActive(true);
            }
            else {
                missionButton.SetActive(false);
            }
        }

        /// <summary>
        /// Runs after the show tween. It resets the daily counters, then may queue the subscribe,
        /// trial-role and daily-reward popups, and counts the show. popupOpened starts true and is
        /// set false when the subscribe or daily-reward popup is queued; while it is false,
        /// RefreshGuild is skipped. Queueing the trial-role popup sets it back to true.
        /// </summary>
        private void InShowAfterTween()
        {
            GameDataInfo gameDataInfo = GameDataInfo.Instance;
            bool popupOpened = true;

            if (gameDataInfo.tutorialCompleted) {
                DateTime utc = DateTime.UtcNow;

                // A new local day resets the daily counters. Example: a stored date of yesterday
                // gives Days = 1 > 0, so all three counts return to 0.
                if ((DateTime.Today - gameDataInfo.gameOverFullAdDate).Days > 0) {
                    gameDataInfo.gameOverFullAdDate = DateTime.Today;
                    gameDataInfo.gameOverFullAdCount = 0;
                    gameDataInfo.mainScreenShowCount = 0;
                    gameDataInfo.gameOverScreenShowCount = 0;
                }
                if (CheckSubscription.isSubscriptionActive == true && gameDataInfo.hasSubscribed == false)
                {
                    // Fires on the second show since Init (_showTimes 1) when the daily
                    // main-screen count is 1. It also fires when the game-over count has changed
                    // since the last subscribe popup and now equals 5 or 10.
                    if (_showTimes == 1 && gameDataInfo.mainScreenShowCount == 1
                        ||
                        (gameDataInfo.gameOverScreenShowCount != _lastGameoverScreenShowCountForSubscribe &&
                         (gameDataInfo.gameOverScreenShowCount == 5 || gameDataInfo.gameOverScreenShowCount == 10))) {
                        UIScreenController.Instance.QueuePopup("SubscribePopup");
                        _lastGameoverScreenShowCountForSubscribe = gameDataInfo.gameOverScreenShowCount;
                        popupOpened = false;
                    }
                }

                // The trial-role opt-out lapses once the current UTC time passes
                // ignoreTrialRoleNextTime.
                if (gameDataInfo.ignoreTrailRolePopup && utc > gameDataInfo.ignoreTrialRoleNextTime) {
                    gameDataInfo.ignoreTrailRolePopup = false;
                }
                
                // The trial-role offer is considered only at game-over counts 3 and 8, and at most
                // once for each count value.
                if (!Game.IsTestChar && !gameDataInfo.ignoreTrailRolePopup && 
                     gameDataInfo.gameOverScreenShowCount != _lastGameoverScreenShowCountForTrailRole) {


                    if (gameDataInfo.gameOverScreenShowCount == 3 || gameDataInfo.gameOverScreenShowCount == 8) {
                        var charType = Characters.CharacterType.none;
                        bool first = gameDataInfo.IsCharacterTypeUnlock(Game.Instance.tryCharacterType[0]);
                        bool second = gameDataInfo.IsCharacterTypeUnlock(Game.Instance.tryCharacterType[1]);

                        // If both try characters are locked, one is picked at random:
                        // Random.Range(0, 2) on ints returns 0 or 1. If only one is locked, that
                        // one is picked. If both are unlocked, charType stays none and no popup is
                        // queued.
                        if (!first && !second) {
                            charType = Game.Instance.tryCharacterType[UnityEngine.Random.Range(0, 2)];
                        }
                        else if (!first) {
                            charType = Game.Instance.tryCharacterType[0];
                        }
                        else if (!second) {
                            charType = Game.Instance.tryCharacterType[1];
                        }

                        bool hasChoosed = false;

                        // Any try-role entry with status 1 or 2 blocks the trial-role popup.
                        if (GameDataInfo.Instance.TryRoleStatus.Count > 0) {
                            foreach (var status in GameDataInfo.Instance.TryRoleStatus) {
                                if (GameDataInfo.Instance.GetTryRoleStatus(status.Key) == 1 ||
                                    GameDataInfo.Instance.GetTryRoleStatus(status.Key) == 2) {
                                    hasChoosed = true;
                                    break;
                                }
                            }
                        }

                        if (charType != Characters.CharacterType.none && !hasChoosed && !Game.Instance.useTryRole) {
                            popupOpened = true;
                            TrialRolePopup.isTestCharacter = false;
                            Game.Instance.selectedCharacterType = charType;
                            UIScreenController.Instance.QueuePopup("TryRolePopup");
                            _lastGameoverScreenShowCountForTrailRole = gameDataInfo.gameOverScreenShowCount;
                        }
                    }
                }

                // The daily-reward popup is only possible after the install day, measured in UTC
                // dates, and the two flags make it show at most once until
                // shouldShowDailyLandingPopup is set again.
                if ((utc.Date - gameDataInfo.firstInstallDate.Date).Days > 0 &&
                    gameDataInfo.shouldShowDailyLandingPopup && !gameDataInfo.hasShowDailyLandingPopup) {
                    UIScreenController.Instance.QueuePopup("DailyRewardsPopup");
                    gameDataInfo.shouldShowDailyLandingPopup = false;
                    gameDataInfo.hasShowDailyLandingPopup = true;
                    popupOpened = false;
                }
            }
            // Incremented after the checks above, so those checks saw the counts from before this
            // show.
            GameDataInfo.Instance.mainScreenShowCount++;
            _showTimes++;

            if (popupOpened) {
                RefreshGuild();
            }

            // The helper callback may be null, so it is invoked only when present.
            var call = uiLowerDecorate.ShowFurnitureCategoryHelper();
            if (call != null) {
                call();
            }
        }

        /// <summary>
        /// The shot button follows room completion both ways. The puzzle and chest buttons are only
        /// ever turned on here.
        /// </summary>
        private void RefreshShotButton()
        {
            if (DataBase.Instance.HasCurrentRoomCompleted()) {
                ShotButton.gameObject.SetActive(true);
            } else {
                ShotButton.gameObject.SetActive(false);
            }
            if (GameDataInfo.Instance.HelmetUnlockingType != Helmets.HelmType.normal) {
                PuzzleButton.SetActive(true);
            }
            if (GameDataInfo.Instance.amountOfSliverChestsOpened > 0) {
                ChestButton.SetActive(true);
            }
        }

        /// <summary>
        /// Runs the Start step, then reveals each button when its Once step reports true or its own
        /// unlock condition already holds. Check_Recycle runs last.
        /// </summary>
        private void RefreshGuild()
        {
            UIGuildNotify.Instance.Check_Start(3);
            bool result = UIGuildNotify.Instance.Check_Once(0, 1);
            if (result || GameDataInfo.Instance.HelmetUnlockingType != Helmets.HelmType.normal) {
                PuzzleButton.SetActive(true);
            }
            result = UIGuildNotify.Instance.Check_Once(1, 0);
            if (result || GameDataInfo.Instance.amountOfSliverChestsOpened > 0) {
                ChestButton.SetActive(true);
            }
            UIGuildNotify.Instance.Check_Recycle(0, -1);
        }

        /// <summary>
        /// Clears the animator and the lower panel before marking the screen Hide without a tween,
        /// so the next GainFocus tweens the panels back in.
        /// </summary>
        public override void Hide()
        {
            uiTweenAnimator.Clear();
            uiLowerDecorate.Clean();
            UIGuildNotify.Instance.Cancel();
            outerState = OuterState.Hide;
            base.Hide();
        }

        /// <summary>
        /// Restores the room camera flag saved by LooseFocus, then acts on the outer state. The
        /// checks run one after another. After the Shotting branch the state is still Shotting
        /// until its tween ends, so the Hide and Normal branches do not also run.
        /// </summary>
        public override void GainFocus()
        {
            if (MissionButton.instance != null) {
                MissionButton.instance.CheckShowTip();
            }
            
            CheckMissionButtonShow();
            
            ModelsManager.Instance.SetRoomCameraActivate(prefCameraActive);

            UIGuildNotify.Instance.Activate();
            if (outerState == OuterState.Shotting) {
                OnTakePhotographEnd_Vertical();
            }
            if (outerState == OuterState.Hide) {
                // The mask is set by hand because the state stays Hide during this tween;
                // SetOuterState would only turn it on for Animating.
                mask.enabled = true;
                ShowTotalTween(true, false, () => {
                    mask.enabled = false;
                    SetOuterState(OuterState.Normal);
                    RefreshGuild();
                });
            }
            if (outerState == OuterState.Normal) {
                RefreshGuild();
            }
            base.GainFocus();
        }

        /// <summary>
        /// Saves and disables the room camera. Only a Normal screen tweens out and becomes Hide;
        /// Animating or Shotting is left as it is for GainFocus to resume.
        /// </summary>
        public override void LooseFocus()
        {
            prefCameraActive = ModelsManager.Instance.GetRoomCameraActivate();
            ModelsManager.Instance.SetRoomCameraActivate(false);
            if (outerState == OuterState.Normal) {
                SetOuterState(OuterState.Hide);
                ShowTotalTween(false, false, null);
            }
            UIGuildNotify.Instance.DeActivate();
            base.LooseFocus();
        }

        /// <summary>
        /// Keeps the mask on exactly while Animating. Setting the current state again returns early
        /// without touching the mask.
        /// </summary>
        private void SetOuterState(OuterState newState)
        {
            if (outerState == newState) {
                return;
            }
            outerState = newState;

            if (outerState == OuterState.Animating) {
                if (mask.enabled == false) {
                    mask.enabled = true;
                }
            } else {
                if (mask.enabled == true) {
                    mask.enabled = false;
                }
            }
        }
        /// <summary>
        /// Only records the state; setting the same state again does nothing.
        /// </summary>
        private void SetInnerState(InnerState newState)
        {
            if (innerState == newState) {
                return;
            }
            innerState = newState;
        }

        /// <summary>
        /// Each subscription here has a matching removal in OnDisable. AfterEnterRoom answers both
        /// the door's room change and a side-mission room change.
        /// </summary>
        private void OnEnable()
        {
            UIFurnitureCategory.OnUIFurnitureCategoryClick += OnUIFurnitrueCategoryClick;
            FurnitureModel.OnFurnitureModelClick += OnFurnitrueCategoryModelClick;
            UIFurnitureHelper.OnFurnitureHelperCancel += HideFurnitureHelper; 

            DataBase.Instance.OnRoomCompleted += OnRoomCompleted;

            PurchaseHandler.Instance.OnFurnitureCategoryPurchaseSuccess += OnFurnitureCategoryPurchaseSuccess;
            PurchaseHandler.Instance.OnFurniturePurchaseSuccess += OnFurniturePurchaseSuccess;

            uiLowerDecorate.AddDoorBeforeEnterRoom(BeforeEnterRoom);
            uiLowerDecorate.AddDoorAfterEnterRoom(AfterEnterRoom);
            
            SideMissionLine.SideMissionChangeRoom += AfterEnterRoom;
            
            CheckGuildForStart();
        }

        private void OnDisable()
        {
            UIFurnitureCategory.OnUIFurnitureCategoryClick -= OnUIFurnitrueCategoryClick;
            FurnitureModel.OnFurnitureModelClick -= OnFurnitrueCategoryModelClick;
            UIFurnitureHelper.OnFurnitureHelperCancel -= HideFurnitureHelper; 
            DataBase.Instance.OnRoomCompleted -= OnRoomCompleted;

            PurchaseHandler.Instance.OnFurnitureCategoryPurchaseSuccess -= OnFurnitureCategoryPurchaseSuccess;
            PurchaseHandler.Instance.OnFurniturePurchaseSuccess -= OnFurniturePurchaseSuccess;

            uiLowerDecorate.RemoveDoorBeforeEnterRoom(BeforeEnterRoom);
            uiLowerDecorate.RemoveDoorAfterEnterRoom(AfterEnterRoom);
            
            SideMissionLine.SideMissionChangeRoom -= AfterEnterRoom;
        }

        /// <summary>
        /// Hides the panels before the room switch; the state becomes Hide only when the tween
        /// ends.
        /// </summary>
        private void BeforeEnterRoom()
        {
            SetOuterState(OuterState.Animating);
            ShowTotalTween(false, false, () =>
            {
                SetOuterState(OuterState.Hide);
            });
        }

        /// <summary>
        /// Refreshes the door and buttons for the new room before tweening the panels back in.
        /// </summary>
        private void AfterEnterRoom()
        {
            uiLowerDecorate.RefreshDoor();
            CheckMissionButtonShow();
            RefreshShotButton();
            SetOuterState(OuterState.Animating);
            ShowTotalTween(true, false, () =>
            {
                SetOuterState(OuterState.Normal);
            });
        }

        /// <summary>
        /// Disables the door collider, then moves the camera to the category. Whether the category
        /// is purchased is read before the move, and that value chooses the path in the callback:
        /// the unlock panel if not purchased, the furniture helper if purchased. When categories
        /// unlock by mission, the show tween plays once more before the unlock panel appears.
        /// </summary>
        private void OnUIFurnitrueCategoryClick(UIFurnitureCategory uiFurnitureCategory)
        {
            uiLowerDecorate.SetDoorColliderEnabled(false);
            ShowTotalTween(true, false, () => { });
            if(isInGuilding) {
                UIGuildNotify.Instance.Cancel();
            }
            bool unlocked = DataBase.Instance.HasFurnitureCatecogyPurchased(uiFurnitureCategory.CategoryID);
            SetOuterState(OuterState.Animating);
            ModelsManager.Instance.RoomCameraAutoMove(uiFurnitureCategory.CategoryID, () =>
            {
                if (!unlocked)
                {
                    if (!Game.Instance.unlockCategoryByMission)
                    {
                        SetInnerState(InnerState.Unlock);
                        SetOuterState(OuterState.Normal);
                        uiLowerDecorate.ShowFurnitureCategoryUnlock(uiFurnitureCategory);
                    }
                    else
                    {
                        SetOuterState(OuterState.Animating);
                        ShowTotalTween(true, false, () =>
                        {
                            SetInnerState(InnerState.Unlock);
                            SetOuterState(OuterState.Normal);
                            uiLowerDecorate.ShowFurnitureCategoryUnlock(uiFurnitureCategory);
                        });
                    }
                    return;
                }
                ShowFurnitureHelper(uiFurnitureCategory.CategoryID);
            });
        }

        /// <summary>
        /// A model click assumes the category is usable and goes straight to the furniture helper
        /// after the camera move.
        /// </summary>
        private void OnFurnitrueCategoryModelClick(int categoryId)
        {
            uiLowerDecorate.SetDoorColliderEnabled(false);
            if(isInGuilding) {
                UIGuildNotify.Instance.Cancel();
            }
            SetOuterState(OuterState.Animating);
            ModelsManager.Instance.RoomCameraAutoMove(categoryId, () =>
            {
                ShowFurnitureHelper(categoryId);
            });
        }

        /// <summary>
        /// Takes the helper's reveal callback before hiding the other panels, and runs it only when
        /// the hide tween finishes. The state then becomes InnerHide with inner Buttom.
        /// </summary>
        private void ShowFurnitureHelper(int categoryId)
        {
            EventDelegate.Callback callback = uiLowerDecorate.ShowFurnitureHelper(categoryId);
            ToggleOther(false, () =>
            {
                callback();
                SetInnerState(InnerState.Buttom);
                SetOuterState(OuterState.InnerHide);
            });
        }

        /// <summary>
        /// Brings the top-center group back first. A coin or key effect then flies from the
        /// matching counter to the unlock content; any other type only waits. In every case
        /// AfterFurnitureCategoryPurchaseSuccess then runs with the category id.
        /// </summary>
        public void OnFurnitureCategoryPurchaseSuccess(DataType dataType, int categoryId)
        {
            ToggleTopCenter(true);
            SetOuterState(OuterState.Animating);
            if (dataType == DataType.Coin)
            {
                DecorateEffect.Instance.SetCoinEffect<int>(coin.position, uiLowerDecorate.UnlockContent, AfterFurnitureCategoryPurchaseSuccess, categoryId);
            }
            else if (dataType == DataType.Key)
            {
                DecorateEffect.Instance.SetKeyEffect<int>(star.position, uiLowerDecorate.UnlockContent, AfterFurnitureCategoryPurchaseSuccess, categoryId);
            }
            else
            {
                DecorateEffect.Instance.Wait<int>(AfterFurnitureCategoryPurchaseSuccess, categoryId);
            }
        }

        /// <summary>
        /// Free purchases, or categories without a model helper, close the helper at once.
        /// Otherwise the item's screen position becomes UI space for the fly effect. Example: a
        /// 1080x1920 screen with the point at (1080, 1920) is centred to (540, 960), and with a UI
        /// root height of 1280 it is divided by 640 to give (0.84375, 1.5).
        /// </summary>
        public void OnFurniturePurchaseSuccess(DataType dataType, int categoryId, int furnitureId)
        {
            uiLowerDecorate.SetDoorColliderEnabled(true);
            FurnitureModelHelper modelHelper = ModelsManager.Instance.GetFurnitureModelHelper(categoryId);
            if (dataType == DataType.Free || modelHelper == null)
            {
                HideFurnitureHelper(categoryId, furnitureId);
                return;
            }
            SetOuterState(OuterState.Animating);
            Vector3 uiPos = ModelsManager.Instance.WorldToScreenPoint(modelHelper.UIPoint.position);
            uiPos -= new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
            uiPos /= UIScreenController.Instance.UIRootHeight() * 0.5f;
            if (dataType == DataType.Coin)
            {
                DecorateEffect.Instance.SetCoinEffect<int[]>(coin.position, uiPos, HideFurnitureHelper, new int[] { categoryId, furnitureId });
            }
            else if (dataType == DataType.Key)
            {
                DecorateEffect.Instance.SetKeyEffect<int[]>(star.position, uiPos, HideFurnitureHelper, new int[] { categoryId, furnitureId });
            }


        }

        /// <summary>
        /// Runs when the purchase effect ends: it opens the helper, raises the level, and flies a
        /// multiple effect that finishes in AddMultiple with 1.
        /// </summary>
        private void AfterFurnitureCategoryPurchaseSuccess(int categoryId)
        {
            ShowFurnitureHelper(categoryId);
            DataBase.Instance.UpgradeLevel();
            DecorateEffect.Instance.SetMultipleEffect<int>(uiLowerDecorate.UnlockIconGo, multipleScore.position, AddMultiple, 1);
        }

        /// <summary>
        /// Plays the multiple animation only; the add value is not read here.
        /// </summary>
        private void AddMultiple(int add)
        {
            multiple.PlayAnimation();
        }

        /// <summary>
        /// Used as the fly-effect callback with [categoryId, furnitureId]. It brings the other
        /// panels back and returns the state to Normal when the tween ends. With fewer than two
        /// ids, nothing is placed.
        /// </summary>
        private void HideFurnitureHelper(params int[] ids)
        {
            SetOuterState(OuterState.Animating);
            EventDelegate.Callback callback = uiLowerDecorate.ShowFurnitureCategoryHelper();
            ToggleOther(true, () =>
            {
                SetOuterState(OuterState.Normal);
                SetInnerState(InnerState.Normal);
                callback();
            });
            // Placed after the panels' return is queued, so a room it completes hides them last.
            if (ids != null && ids.Length >= 2)
            {
                DataBase.Instance.PlacedFurniture(ids[0], ids[1]);
            }
        }

        /// <summary>
        /// Re-enables the door and rechecks the mission button. A free close also hides the
        /// top-center group. After the panels return, a free close checks whether every category in
        /// the room is unlocked, and category 1100 starts the Once step 3 and shows the mission
        /// button.
        /// </summary>
        private void HideFurnitureHelper(int categoryId, bool isFree, bool isCancel)
        {
            uiLowerDecorate.SetDoorColliderEnabled(true);
            CheckMissionButtonShow();
            if (isFree)
            {
                ToggleTopCenter(false);
            }
            SetOuterState(OuterState.Animating);
            EventDelegate.Callback callback = uiLowerDecorate.ShowFurnitureCategoryHelper();
            ToggleOther(true, () =>
            {
                SetOuterState(OuterState.Normal);
                SetInnerState(InnerState.Normal);
                callback();
                if (isFree)
                {
                    DataBase.Instance.CheckHasRoomAllFurnitureCategoryUnlock();
                }

                if (categoryId == 1100) {
                    if (!UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Once, 3)) {
                        UIDecorateSystem.Instance.isAnimating = true;
                        UIGuildNotify.Instance.Check_Once(3, 0);
                    }
                    missionButton.SetActive(true);
                }
            });

            // A pending side-mission room change reruns the full Show at once, without waiting for
            // the tween above, and then clears the flag.
            if (Game.Instance.sideMissionChangeRoom)
            {
                Show();
                Game.Instance.sideMissionChangeRoom = false;
            }
        }

        /// <summary>
        /// Tweens the panels out, then pushes the completion popup once the state is Hide.
        /// </summary>
        private void OnRoomCompleted(int roomId)
        {
            SetOuterState(OuterState.Animating);
            ShowTotalTween(false, false, () =>
            {
                SetOuterState(OuterState.Hide);
                if (UIScreenController.Instance != null)
                {
                    UIScreenController.Instance.PushPopup("BuildCompletedPopup");
                }
            });
        }

        /// <summary>
        /// Plays tween group 2 in or out, using the Less ignore type, with the lower door shown or
        /// hidden to match. ShowTotalTween, ToggleOther and ToggleTopCenter share one animator and
        /// each rewrites resetOnPlay, the ignore type and the group before Play, so no setting
        /// carries over from an earlier call.
        /// </summary>
        private void ShowTotalTween(bool value, bool resetOnPlay, EventDelegate.Callback callback)
        {
            uiLowerDecorate.SetDoorActive(value);
            UIDecorateSystem.Instance.isAnimating = true;
            uiTweenAnimator.resetOnPlay = resetOnPlay;
            uiTweenAnimator.ingoreTweenGroupType = UITweenAnimator.IgnoreTweenGroupType.Less;
            uiTweenAnimator.tweenGroup = 2;
            if (callback != null)
            {
                EventDelegate.Add(uiTweenAnimator.onFinished, () =>
                {
                    callback();
                    UIDecorateSystem.Instance.isAnimating = false;
                });
            }
            uiTweenAnimator.Play(value);
        }

        /// <summary>
        /// Plays tween group 1 with the Equal ignore type. The finish wrapper also rechecks the
        /// mission button after the callback.
        /// </summary>
        private void ToggleOther(bool value, EventDelegate.Callback callback)
        {
            UIDecorateSystem.Instance.isAnimating = true;
            uiTweenAnimator.resetOnPlay = false;
            uiTweenAnimator.ingoreTweenGroupType = UITweenAnimator.IgnoreTweenGroupType.Equal;
            uiTweenAnimator.tweenGroup = 1;
            if (callback != null)
            {
                EventDelegate.Add(uiTweenAnimator.onFinished, () =>
                {
                    callback();
                    UIDecorateSystem.Instance.isAnimating = false;
                    CheckMissionButtonShow();
                }
                );
            }
            uiTweenAnimator.Play(value);
        }
        /// <summary>
        /// Plays group 2 with the Equal ignore type. It registers no callback and does not touch
        /// isAnimating.
        /// </summary>
        private void ToggleTopCenter(bool value)
        {
            uiTweenAnimator.resetOnPlay = false;
            uiTweenAnimator.ingoreTweenGroupType = UITweenAnimator.IgnoreTweenGroupType.Equal;
            uiTweenAnimator.tweenGroup = 2;
            uiTweenAnimator.Play(value);
        }

        private void UpdateTips()
        {
            NotificationsObserver.instance.SetNotificationShow(gameObject);
        }

        #endregion

        /// <summary>
        /// Counts how many times InShowAfterTween has run since Init.
        /// </summary>
        private  int                _showTimes;
        /// <summary>
        /// Defaults to true, so a GainFocus with no earlier LooseFocus turns the room camera on.
        /// </summary>
        private  bool               prefCameraActive = true;
        /// <summary>
        /// The game-over count seen when the subscribe popup was last queued.
        /// </summary>
        int _lastGameoverScreenShowCountForSubscribe;
        /// <summary>
        /// The game-over count seen when the trial-role popup was last queued.
        /// </summary>
        int _lastGameoverScreenShowCountForTrailRole;


        /// <summary>
        /// Cancels the guide and tweens the panels out. Only then does the state become Shotting
        /// and the room model prepare the vertical shot.
        /// </summary>
        public void OnTakePhotographReady_Vertical()
        {
            UIGuildNotify.Instance.Cancel();
            SetOuterState(OuterState.Animating);
            ShowTotalTween(false, false, () =>
            {
                SetOuterState(OuterState.Shotting);
                ModelsManager.Instance.CurrentRoomModel.TakePhotographReady_Vertical();
            });
        }

        /// <summary>
        /// The state stays Shotting, so the next GainFocus runs OnTakePhotographEnd_Vertical.
        /// </summary>
        public void OnTakePhotographShot_Vertical()
        {
            ModelsManager.Instance.CurrentRoomModel.TakePhotographShot_Vertical();
            ShotButton.PlayReversed();
            UIScreenController.Instance.PushPopup("BuildSharePopup");

        }

        /// <summary>
        /// Restores the guide and the room view, then tweens the panels in. The state stays
        /// Shotting until that tween ends.
        /// </summary>
        public void OnTakePhotographEnd_Vertical()
        {
            RefreshGuild();
            ShotButton.PlayReversed();
            ModelsManager.Instance.CurrentRoomModel.TakePhotographEnd_Vertical();
            ShowTotalTween(true, false, () =>
            {
                SetOuterState(OuterState.Normal);
            });
        }

        /// <summary>
        /// Same sequence as the vertical version, preparing the horizontal shot instead.
        /// </summary>
        public void OnTakePhotographReady_Horizontal()
        {
            UIGuildNotify.Instance.Cancel();
            SetOuterState(OuterState.Animating);
            ShowTotalTween(false, false, () =>
            {
                SetOuterState(OuterState.Shotting);
                ModelsManager.Instance.CurrentRoomModel.TakePhotographReady_Horizontal();
            });
        }

        /// <summary>
        /// Takes the horizontal shot and opens the share popup; the shot button is left as it is
        /// here.
        /// </summary>
        public void OnTakePhotographShot_Horizontal()
        {
            ModelsManager.Instance.CurrentRoomModel.TakePhotographShot_Horizontal();
            UIScreenController.Instance.PushPopup("BuildSharePopup");
        }

        /// <summary>
        /// Same restore as the vertical version, for the horizontal shot.
        /// </summary>
        public void OnTakePhotographEnd_Horizontal()
        {
            RefreshGuild();
            ShotButton.PlayReversed();
            ModelsManager.Instance.CurrentRoomModel.TakePhotographEnd_Horizontal();
            ShowTotalTween(true, false, () =>
            {
                SetOuterState(OuterState.Normal);
            });
        }
    }
}
