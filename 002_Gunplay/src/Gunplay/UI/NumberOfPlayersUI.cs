/*
 * Shows the team's member icons with a player-number mark on each, and lets the player choose a
 * player count from a row of buttons by mouse or joystick. OnEnable builds or reuses the icons,
 * and DoInitialization masks the buttons above the allowed maximum and restores the previous
 * choice. Each change of selection goes through RefreshButtonIndex, which keeps the button
 * highlight, the marks and the TV display in step. Confirming passes the chosen count to the
 * callback given to SetCallbacks.
 */
using Gunplay.Data;
using Gunplay.Feature;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    /// <summary>
    /// 副本[一般模式]:選擇玩家人數介面
    /// </summary>
    public class NumberOfPlayersUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "Main/NumberOfPlayersUI";

        [SerializeField] private RectTransform TopAreaParent;
        [SerializeField] private RectTransform TeamMemberIconParent;
        [SerializeField] private List<NumberOfPlayersButton> Buttons;
        [SerializeField] private GameObject PlayerMarkPrefab;
        [SerializeField] private GameObject HintGroup;
        [SerializeField] private RisingText HintText;
        /// <summary>
        /// Static, so every instance of this UI shares it and the last chosen button is restored
        /// the next time the UI is initialised.
        /// </summary>
        private static int lastButtonIndex = 0;
        /// <summary>
        /// Indexed by button index, so the order of this array must match the order of Buttons.
        /// </summary>
        [SerializeField] private GameObject[] TVPlayerArray;

        private List<SimpleIconUI> teamMemberIconList;
        private List<RisingText> playerMarkTextList;
        private int maxPlayers;
        private int buttonIndex;
        /// <summary>
        /// Starts at 0, so the first refresh hides entry 0 before showing the chosen entry.
        /// </summary>
        private int prevTVPlayerIndex = 0;
        private Action backButtonCallback;
        private Action<int> confrimButtonCallback;
        private string[] _teamMemberIDArray;
        private GameObject _simpleIconUIPrefab;
        private GameObject _teamMemberIconUIGobj;
        private GameObject _playerMarkUIGobj;
        /// <summary>
        /// RefreshPlayerMarks reads one entry per mark slot by slot index. A nonzero entry is shown
        /// as that number, and a zero entry gets localized text instead.
        /// </summary>
        private readonly Dictionary<int, byte[]> OperatorConfigurations = new Dictionary<int, byte[]>()//0:不顯示 1-4:顯示編號
        {
            {1,new byte[]{1,0,0,0}},
            {2,new byte[]{1,0,2,0}},
            {3,new byte[]{1,2,3,0}},
            {4,new byte[]{1,2,3,4}},
        };
        private byte _playerId;
        private Color _textColor;
        
        protected override void Awake()
        {
            base.Awake();

            //[置入上方區域]
            //SET 通用性上方UI
            GameObject topInfoUIGobj = UnityEngine.Object.Instantiate(UIService.LoadUI(UIService.UIType.TopInfoUI));
            topInfoUIGobj.transform.SetParent(TopAreaParent, false);
            UIUtils.StretchUIGobj(topInfoUIGobj);
            TopInfoUI topInfoUI = topInfoUIGobj.GetComponent<TopInfoUI>();
            topInfoUI.SetUIType(TopInfoUI.UIType.ShowNSButtonAB);
        }

        /// <summary>// [置入隊員區域]
        /// 刷新隊伍成員Icon
        /// </summary>
        private void RefreshTeamMembers()
        {
            // The formation decides how many icon and mark pairs exist, and so how many entries
            // RefreshPlayerMarks reads.
            _teamMemberIDArray = MainData.Instance.Formation;

            for (int i = 0; i < _teamMemberIDArray.Length; i++)
            {
                int allyID = MainData.Instance.GetAllyID(_teamMemberIDArray[i]);
                AllyData allyData = AllyDataManager.Instance.Find(allyID);
                var simpleIconUI = GetOrLoadTeamMemberIconUI(i);
                
                //Load角色Icon
                UIService.LoadCharHeadIcon(simpleIconUI.IconImage, allyData.Icon);

                simpleIconUI.SetID(allyData.ID);
                simpleIconUI.SetIndex(i);
                simpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);

            }
        }

        /// <summary>
        /// Creates the lists and the prefab only on first use. An icon and its mark are built as a
        /// pair, so both lists grow together and share indexes. Objects are created only when
        /// pIndex equals the current count, so callers must ask for indexes in order from 0; on
        /// later enables the existing icons are reused.
        /// </summary>
        private SimpleIconUI GetOrLoadTeamMemberIconUI(int pIndex)
        {
            if (teamMemberIconList == null)
            {
                teamMemberIconList = new List<SimpleIconUI>();
            }
            
            if (playerMarkTextList == null)
            {
                playerMarkTextList = new List<RisingText>();
            }

            if (_simpleIconUIPrefab == null)
            {
                _simpleIconUIPrefab = UIService.LoadUI(UIService.UIType.SimpleIconUI);
            }
            
            if (pIndex >= teamMemberIconList.Count)
            {
                _teamMemberIconUIGobj =
                    UnityEngine.Object.Instantiate(_simpleIconUIPrefab);

                _teamMemberIconUIGobj.transform.SetParent(TeamMemberIconParent, false);

                _playerMarkUIGobj =
                    UnityEngine.Object.Instantiate(PlayerMarkPrefab);

                // The mark is parented under the icon, so it moves and is destroyed with that
                // icon.
                _playerMarkUIGobj.transform.SetParent(_teamMemberIconUIGobj.transform, false);
                
                _playerMarkUIGobj.SetActive(true);
                
                RisingText playerMarkText = _playerMarkUIGobj.GetComponentInChildren<RisingText>();

                playerMarkTextList.Add(playerMarkText);
                
                SimpleIconUI simpleIconUI = _teamMemberIconUIGobj.GetComponent<SimpleIconUI>();
                
                teamMemberIconList.Add(simpleIconUI);

                
            }
            return teamMemberIconList[pIndex];
        }
        /// <summary>
        /// Throws ArgumentException for any count without an entry, which means any count outside 1
        /// to 4.
        /// </summary>
        private byte[] GetConfiguration(int pPlayerCount)
        {
            if (!OperatorConfigurations.ContainsKey(pPlayerCount))
            {
                throw new ArgumentException("Undefined configuration. Player count is " + pPlayerCount);
            }

            return OperatorConfigurations[pPlayerCount];
        }

        /// <summary>
        /// [置入隊員區域]
        /// 刷新玩家編號
        /// </summary>
        private void RefreshPlayerMarks()
        {
            int playerCount = GetNumberOfPlayers(buttonIndex);
            byte[] configuations = GetConfiguration(playerCount);

            for (int index = 0; index < playerMarkTextList.Count; index++)
            {
                _playerId = configuations[index];
                if (_playerId > 0)
                {
                    playerMarkTextList[index].text = _playerId.ToString();
                }
                else if (playerCount > 2)
                {
                    playerMarkTextList[index].text = LocalizationManager.Instance.GetLocalizedString(91202);//顯示支援字
                    playerMarkTextList[index].color = Color.white;
                }
                else
                {
                    playerMarkTextList[index].text = LocalizationManager.Instance.GetLocalizedString(91292);//NPC
                    playerMarkTextList[index].color = playerMarkTextList[index - 1].color;
                }
            }
        }
        
        private void OnEnable()
        {
            RefreshTeamMembers();
            
        }
        
        /// <summary>
        /// 玩家人數：初始化
        /// </summary>
        public void DoInitialization(int pMaxPlayers)
        {
            //初始化
            maxPlayers = pMaxPlayers;//最大人數
            bool hasMask = false;
            for (int i = 0; i < Buttons.Count; i++)
            {
                int playerCount = Buttons[i].GetNumberOfPlayers();
                // A button over the limit stays visible but masked, and the handlers then refuse
                // to select it.
                if (playerCount > pMaxPlayers)
                {
                    //超出最人數
                    Buttons[i].ShowMask();
                    hasMask = true;
                }
                else
                {
                    Buttons[i].HideMask();
                }
            }
            if (hasMask)
            {
                //規則已變更的UI
                string replacement = LocalizationManager.Instance.GetLocalizedString(91293);
                HintGroup.SetActive(true);
                // The localized string is formatted with the maximum player count as its only
                // argument.
                HintText.text = string.Format(replacement, pMaxPlayers);
            }
            else
            {
                HintGroup.SetActive(false);
            }
            // Runs after the masks are set, so a remembered choice that now exceeds the maximum
            // falls back to button 0.
            RestoreButtonIndex(pMaxPlayers);
            // Moves this UI to the end of its parent's children, so Unity draws it above its
            // siblings.
            transform.SetAsLastSibling();
        }

        private void RestoreButtonIndex(int pMaxPlayers)
        {
            int numberOfPlayers = GetNumberOfPlayers(lastButtonIndex);
            if (numberOfPlayers > pMaxPlayers)
            {
                RefreshButtonIndex(0);
            }
            else
            {
                // Reapplies the whole selection rather than setting the index alone, so the
                // highlight, marks and TV display match the restored choice.
                RefreshButtonIndex(lastButtonIndex);
            }
        }
        /// <summary>
        /// 設定callback
        /// </summary>
        public void SetCallbacks(Action pBackButtonCallback, Action<int> pConfrimButtonCallback)
        {
            backButtonCallback = pBackButtonCallback;
            confrimButtonCallback = pConfrimButtonCallback;
        }

        /// <summary>
        /// 更新按鈕顯示狀態
        /// </summary>
        private void RefreshButtonSelectMark(int pIndex)
        {
            //取消所有按鈕選中
            for (int i = 0; i < Buttons.Count; i++)
            {
                Buttons[i].ShowUnselect();
            }
            //再設置當前按鈕選中
            Buttons[pIndex].ShowSelect();
        }

        /// <summary>
        /// 取得按鈕的"玩家人數"
        /// </summary>
        private int GetNumberOfPlayers(int pIndex)
        {
            return Buttons[pIndex].GetNumberOfPlayers();
        }

        /// <summary>
        /// 刷新TV:NpcGroup玩家人數
        /// </summary>
        private void RefreshTVPlayers(int pIndex)
        {
            // Hides only the previously shown entry rather than every entry. This relies on just
            // one entry being active at a time.
            TVPlayerArray[prevTVPlayerIndex].SetActive(false);
            TVPlayerArray[pIndex].SetActive(true);
            prevTVPlayerIndex = pIndex;
        }

        /// <summary>
        /// 滑鼠:按下按鈕切換
        /// </summary>
        public void OnButtonClick(NumberOfPlayersButton pItem)
        {
            int playerIndex = Buttons.IndexOf(pItem);
            if (playerIndex < 0)
            {
                return;
            }

            if (IsBunttonPlayersOverMaxPlayers(playerIndex))
            {
                return;
            }

            RefreshButtonIndex(playerIndex);
            Confirm();
        }

        private void RefreshButtonIndex(int pIndex)
        {
            // Every selection change goes through here, so the selected index, its visuals and the
            // remembered static index stay consistent.
            buttonIndex = pIndex;
            RefreshButtonSelectMark(buttonIndex);
            RefreshPlayerMarks();
            RefreshTVPlayers(buttonIndex);

            lastButtonIndex = buttonIndex;//記錄目前ButtonIndex
        }

        /// <summary>
        /// 搖桿:左右切換不會影響值
        /// </summary>
        public void OnHorizontalChange(float pValue)
        {
            int index = CalculateIndex(buttonIndex, pValue);

            if (IsBunttonPlayersOverMaxPlayers(index))
            {
                return;
            }

            RefreshButtonIndex(index);
            AudioController.Instance.PlayDefaultClick();
        }

        private bool IsBunttonPlayersOverMaxPlayers(int pBunttonIndex)
        {
            int numberOfPlayers = GetNumberOfPlayers(pBunttonIndex);
            return numberOfPlayers > maxPlayers;
        }

        /// <summary>
        /// Moves one step in the sign's direction and wraps around. With 3 buttons, index 0 and a
        /// negative value give 2, and index 2 and a positive value give 0. A value of zero leaves
        /// the index unchanged.
        /// </summary>
        private int CalculateIndex(int pIndex, float pValue)
        {
            if (pValue < 0)
            {
                pIndex--;
                if (pIndex < 0)
                {
                    pIndex = Buttons.Count - 1;
                }
            }
            else if (pValue > 0)
            {
                pIndex++;
                if (pIndex >= Buttons.Count)
                {
                    pIndex = 0;
                }
            }
            return pIndex;
        }

        /// <summary>
        /// 搖桿:確認
        /// </summary>
        public void OnJoystickButton0()
        {
            Confirm();
        }

        /// <summary>
        /// 確認
        /// </summary>
        private void Confirm()
        {
            int playerCount = GetNumberOfPlayers(buttonIndex);
            AudioController.Instance.PlayDefaultClick();
            if (confrimButtonCallback != null)
            {
                confrimButtonCallback(playerCount);
            }
        }


        /// <summary>
        /// 搖桿:返回鍵
        /// </summary>
        public void OnJoystickButton1()
        {
            // Without a callback set, the back button does nothing.
            if (backButtonCallback != null)
            {
                backButtonCallback();
            }
        }

        //以下不影響
        
        public void OnVerticalChange(float pValue) { }
        public void OnRapidHorizontalChange(float pValue) { }
        public void OnRapidVerticalChange(float pValue) { }
        public void OnJoystickButton2() { }
        public void OnJoystickButton3() { }
        public void OnJoystickButton4() { }
        public void OnJoystickButton5() { }
        public void OnJoystickButtonEscape() { }
    }
}
