/*
 * Builds and runs the world-campaign map. SetServerData places one hidden marker per battlefield,
 * records which ones are completed, and starts a coroutine that reveals the completed markers one
 * by one in random order before playing the unlock effect on the newly unlocked one. Tapping a
 * marker moves the transport from the current location to it, then stores the new location and
 * reports the battlefield through OnEnterBattlefieldCallback. Index i of locationMarkList and of
 * battlefieldIDArray refer to the same battlefield, and locationMarkDictionary maps each ID to its
 * marker; all three are filled together and emptied together by ClearLocationMarks.
 */
using Gunplay.Data;
using Gunplay.Feature;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EvtaRio.Library;

namespace Gunplay.UI
{
    public class WorldWarUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "WorldWar/WorldWarUI";

        /// <summary>
        /// Pause after the last random reveal before the unlock effect starts.
        /// </summary>
        private const float UNLOCK_EFFECT_DELAY = 0.8f;
        /// <summary>
        /// Pause before each random reveal, and between placing the unlock effect and showing its
        /// marker.
        /// </summary>
        private const float UNLOCK_LOCATION_MARK_DELAY = 0.3f;

        private enum ButtonAction
        {
            Team,
            Equip,
            Task
        }

        private enum FocusTarget
        {
            Buttons,
            Battlefields
        }

        /// <summary>
        /// Keys for the marker's GameObjectGroup children; only SOLDIRES is switched in this class.
        /// </summary>
        private enum LocationChildElementType
        {
            LOCATION,
            BATTLEFIELD_BOX,
            SOLDIRES
        }

        [SerializeField]
        private RectTransform locationMarkParent;
        [SerializeField]
        private GameObject locationMarkPrefab;
        [SerializeField]
        private Transportation transportation;

        [SerializeField]
        private GameObject unlockEffectPrefab;

        /// <summary>
        /// Set by the owner; the back button and battlefield entry do nothing while these are null.
        /// </summary>
        public Action OnBackButtonCallback;
        public Action<string> OnEnterBattlefieldCallback;

        private string[] battlefieldIDArray;
        private List<GameObject> locationMarkList;
        /// <summary>
        /// Markers of completed battlefields, the only ones RandomShowLocation reveals one by one.
        /// </summary>
        private List<GameObject> unlockedList;
        private Dictionary<string, GameObject> locationMarkDictionary;

        /// <summary>
        /// Last unlock effect instance, kept so the next SetServerData can destroy it.
        /// </summary>
        private GameObject unlockEffectGobj;
        /// <summary>
        /// True from the start of a move until the transport's done callback runs; it blocks new
        /// moves and the back button.
        /// </summary>
        private bool isMoveAnimationPlaying;

        protected override void Awake()
        {
            base.Awake();

            locationMarkList = new List<GameObject>();
            unlockedList = new List<GameObject>();
            locationMarkDictionary = new Dictionary<string, GameObject>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void ClearLocationMarks()
        {
            for (int i = 0; i < locationMarkList.Count; i++)
            {
                Destroy(locationMarkList[i]);
            }
            locationMarkList.Clear();
            unlockedList.Clear();
            locationMarkDictionary.Clear();
            battlefieldIDArray = null;
        }

        /// <summary>
        /// 根据后端数据，设置各个关卡 <para />
        /// 第一次进入时的数据为后端真实数据
        /// 之后进入时，存储的是我（客户端）知道的当前进度，而如果刚进入时，有多余未知进度的话，则效果通过动画显示
        /// </summary>
        /// <param name="pBattlefieldIDs">战场ID数组</param>
        public void SetServerData(string[] pBattlefieldIDs)
        {
            // A leftover unlock effect from a previous call is removed before new markers are
            // built.
            if (unlockEffectGobj != null)
            {
                Destroy(unlockEffectGobj);
                unlockEffectGobj = null;
            }

            battlefieldIDArray = pBattlefieldIDs;
            // MainData is prepared for these IDs before anything reads the current location or the
            // unlock state.
            MainData.Instance.DoLocationInitializationIfNeeded(pBattlefieldIDs);

            string battlefieldID;
            BattlefieldData battlefieldData;
            GameObject locationMarkGobj;
            Vector3 position = Vector3.zero;
            // Each marker is placed at the table's PosX and PosY in the parent's local space, with
            // z left at 0.
            for (int i = 0; i < pBattlefieldIDs.Length; i++)
            {
                battlefieldID = pBattlefieldIDs[i];
                battlefieldData = BattlefieldDataManager.Instance.Find(battlefieldID);
                position.x = battlefieldData.PosX;
                position.y = battlefieldData.PosY;
                float soliderRatio = BattleData.Instance.GetBattlefieldScoresRatio(battlefieldData.ID);

                locationMarkGobj = Instantiate(locationMarkPrefab);
                locationMarkGobj.transform.SetParent(locationMarkParent, false);
                locationMarkGobj.transform.localPosition = position;
                RisingText risingText = locationMarkGobj.GetComponentInChildren<RisingText>();
                risingText.text = LocalizationManager.Instance.GetLocalizedString(battlefieldData.Name);

                WorldWarSoldiers soldiersUI = locationMarkGobj.GetComponentInChildren<WorldWarSoldiers>();
                soldiersUI.SetSoldierRatio(soliderRatio);

                locationMarkList.Add(locationMarkGobj);
                // Dictionary.Add throws on a repeated ID, so the IDs must be unique, and
                // ClearLocationMarks must run before SetServerData is called again.
                locationMarkDictionary.Add(battlefieldID, locationMarkGobj);

                // Every marker starts hidden. Only the coroutine and UnlockBattlefield show
                // markers again, so markers of uncompleted battlefields stay hidden unless one is
                // the newly unlocked battlefield.
                LockBattlefield(battlefieldID);

                // Completion is judged by the battlefield's LastStory entry.
                if (MainData.Instance.IsBattlefieldCompleted(battlefieldData.LastStory))
                {
                    unlockedList.Add(locationMarkGobj);
                }
            }

            // The soldier animation is set before any marker is visible, so each marker appears
            // already in its final state.
            ProcessLocationAnimation();
            // Runs over the following frames, so SetServerData returns before any marker is
            // visible.
            StartCoroutine("RandomShowLocation");
        }

        private void LockBattlefield(string pBattlefieldID)
        {
            GameObject locationMarkGobj = locationMarkDictionary[pBattlefieldID];
            locationMarkGobj.SetActive(false);
        }

        /// <summary>
        /// Ignored while a move is running. The location is stored and the battlefield entered only
        /// when the move's done callback runs, so tapping the current location enters it at once,
        /// with no animation.
        /// </summary>
        private void MoveThenChangeBattlefield(string pBattlefieldID)
        {
            if (isMoveAnimationPlaying)
            {
                return;
            }

            string fromBattlefieldID = MainData.Instance.GetCurrentLocation();
            string toBattlefieldID = pBattlefieldID;
            isMoveAnimationPlaying = true;
            Move(fromBattlefieldID, toBattlefieldID, () =>
            {
                ChangeBattlefield(pBattlefieldID);
                EnterBattlefield(pBattlefieldID);
                isMoveAnimationPlaying = false;
            });
        }

        /// <summary>
        /// Equal IDs call the callback immediately, with no transport or sound. Otherwise both IDs
        /// must be keys of locationMarkDictionary, since a missing key throws KeyNotFoundException,
        /// and the callback is handed to the transport to run when its animation ends.
        /// </summary>
        private void Move(string pFromBattlefieldID, string pToBattlefieldID, Action pDoneCallback)
        {
            if (pFromBattlefieldID == pToBattlefieldID)
            {
                if (pDoneCallback != null)
                {
                    pDoneCallback();
                }
                return;
            }

            GameObject fromLocationMarkGobj = locationMarkDictionary[pFromBattlefieldID];
            GameObject toLocationMarkGobj = locationMarkDictionary[pToBattlefieldID];
            RectTransform fromRectTransform = fromLocationMarkGobj.GetComponent<RectTransform>();
            RectTransform toRectTransform = toLocationMarkGobj.GetComponent<RectTransform>();
            transportation.gameObject.SetActive(true);
            transportation.Move(fromRectTransform, toRectTransform, pDoneCallback);

            AudioController.Instance.PlaySound(SoundType.map_helicopter_01.ToString());
        }

        private void ChangeBattlefield(string pBattlefieldID)
        {
            MainData.Instance.SetCurrentLocation(pBattlefieldID);
            ProcessLocationAnimation();
        }

        /// <summary>
        /// 根据输入的条件, 当前未开启的领地，但是根据当前进度可开启（一般来说即将开启的只有一块）
        /// </summary>
        private IEnumerator UnlockBattlefield(string pBattlefieldID)
        {
            // The effect is placed at the marker's position, and the marker itself appears
            // UNLOCK_LOCATION_MARK_DELAY later. Without a prefab, only the delayed reveal happens.
            GameObject locationMarkGobj = locationMarkDictionary[pBattlefieldID];

            if (unlockEffectPrefab != null)
            {
                unlockEffectGobj = Instantiate(unlockEffectPrefab);
                unlockEffectGobj.transform.SetParent(locationMarkParent, false);
                unlockEffectGobj.transform.localPosition = locationMarkGobj.transform.localPosition;
            }

            yield return new WaitForSeconds(UNLOCK_LOCATION_MARK_DELAY);
            locationMarkGobj.SetActive(true);
        }

        private void ProcessLocationAnimation()
        {
            // Only the current location's marker gets its soldiers element switched on; all other
            // markers have it switched off.
            string currentLocation = MainData.Instance.GetCurrentLocation();
            foreach (var item in locationMarkDictionary)
            {
                if (item.Key == currentLocation)
                {
                    SetLocationAnimation(item.Value, true);
                }
                else
                {
                    SetLocationAnimation(item.Value, false);
                }
            }
        }

        private void SetLocationAnimation(GameObject pLocationMarkGobj, bool pEnabled)
        {
            GameObjectGroup gameObjectGroup = pLocationMarkGobj.GetComponent<GameObjectGroup>();
            gameObjectGroup.SetActive(LocationChildElementType.SOLDIRES, pEnabled);
        }

        public void OnBackButton()
        {
            // Ignored during a move, so the map can't be left while the transport is flying.
            if (OnBackButtonCallback != null && !isMoveAnimationPlaying)
            {
                AudioController.Instance.PlayDefaultCancel();
                OnBackButtonCallback();
            }
        }

        public void OnLocationMark(GameObject pLocationMark)
        {
            // The marker's list index is also its index in battlefieldIDArray, because both were
            // filled in the same loop.
            int index = locationMarkList.IndexOf(pLocationMark);
            string battlefieldID = battlefieldIDArray[index];
            AudioController.Instance.PlayDefaultClick();
            MoveThenChangeBattlefield(battlefieldID);
        }

        private void EnterBattlefield(string pBattlefieldID)
        {
            if (OnEnterBattlefieldCallback != null)
            {
                OnEnterBattlefieldCallback(pBattlefieldID);
            }
        }

        /// <summary>
        /// Shuffles the indices of unlockedList and reveals those markers one at a time, waiting
        /// UNLOCK_LOCATION_MARK_DELAY before each and skipping the newly unlocked battlefield's
        /// marker. After a further UNLOCK_EFFECT_DELAY, it runs UnlockBattlefield for that
        /// battlefield.
        /// </summary>
        IEnumerator RandomShowLocation()
        {
            var count = unlockedList.Count;
            List<int> intList = new List<int>();
            List<int> randomList = new List<int>();
            for (var i = 0; i < count; i++)
            {
                intList.Add(i);
            }

            // Each round draws a random remaining position and moves its value to randomList,
            // giving a uniform shuffle. For example, with count 3, drawing position 1 of [0,1,2],
            // then position 0 of [0,2], then the last value gives randomList [1,0,2].
            while (intList.Count != 0)
            {
                var _c = UnityEngine.Random.Range(0, intList.Count);
                randomList.Add(intList[_c]);
                intList.RemoveAt(_c);
            }

            // A null or empty result means nothing new was unlocked, and every completed marker is
            // revealed normally.
            var unlockedID = MainData.Instance.GetUnlockedBattlefield(battlefieldIDArray);
            GameObject unlockedGobj = null;
            if (!string.IsNullOrEmpty(unlockedID))
            {
                var index = Array.IndexOf(battlefieldIDArray, unlockedID);
                unlockedGobj = locationMarkList[index];
            }

            // With four markers in unlockedList of which one is the unlocked one, three markers
            // appear at 0.3, 0.6 and 0.9 seconds, the effect at 1.7 and the new marker at 2.0.
            for (var i = 0; i < count; i++)
            {
                // The new battlefield is held back here so it appears only together with the
                // unlock effect.
                if (unlockedGobj != null && unlockedList[randomList[i]] == unlockedGobj)
                {
                    continue;
                }
                
                yield return new WaitForSeconds(UNLOCK_LOCATION_MARK_DELAY);
                unlockedList[randomList[i]].SetActive(true);
            }
            
            if (!string.IsNullOrEmpty(unlockedID))
            {
                yield return new WaitForSeconds(UNLOCK_EFFECT_DELAY);
                StartCoroutine(UnlockBattlefield(unlockedID));
            }
        }
    }
}
