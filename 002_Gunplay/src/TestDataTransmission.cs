/*
 * Provides an in-game debug panel that, once the service and project settings have loaded, draws
 * one IMGUI button per server request and logs each response that comes back. Start loads the
 * settings, gives the parsed API site table to HTTPHandler and creates the cryptography instance,
 * and only then sets the ready flag that OnGUI checks before drawing any button. Each button
 * builds a request DTO around the shared Tester user with fixed sample ids, then passes it to
 * HTTPHandler.Instance.SendThenReceive with a callback typed to the matching response DTO. Private
 * helpers hold the repeated send-and-log logic, and JoinCamp can chain a second request from
 * inside its callback.
 */
using System;
using System.Collections.Generic;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.Game;
using Gunplay.GameData;
using EvtaRio.Library;
using EvtaRio.Library.Cryptography;
using EvtaRio.Library.DataTransmission;
using UnityEngine;

/// <summary>
/// MonoBehaviour that Unity drives through Start and OnGUI; it has no other entry points, so every
/// request starts from a button click in OnGUI.
/// </summary>
public class TestDataTransmission : MonoBehaviour
{
    /// <summary>
    /// One user record is shared by every request that identifies the player, so all buttons act on
    /// the same account; changing these constructor arguments changes the target of every call
    /// below.
    /// </summary>
    private BaseUserData Tester = new BaseUserData("TestPlayer", string.Empty, 1);

    /// <summary>
    /// Written only inside the settings-load callback in Start and read by OnGUI; while it is
    /// false, no request can be built or sent.
    /// </summary>
    private bool isServiceSettingReady;
    /// <summary>
    /// Holds the scroll offset between OnGUI calls, because IMGUI keeps no state of its own and the
    /// value returned by BeginScrollView must be stored back each time.
    /// </summary>
    private Vector2 scrollPosition;

    private void Start()
    {
        // The callback receives both settings objects; each must be non-null, otherwise an
        // ApplicationException is thrown from inside the callback and the ready flag is never set.
        ServiceSettingLoader.Load((pServiceSetting, pGameProjectSetting) => {
            if (pServiceSetting == null)
            {
                throw new System.ApplicationException("Initial service setting load fail!");
            }
            if (pGameProjectSetting == null)
            {
                throw new System.ApplicationException("Initial game project setting load fail!");
            }

            // The site table must be installed before any request goes out, which is why it comes
            // before the flag is raised.
            HTTPHandler.Instance.SetWebSiteDictionary(APIParser.Parse(pServiceSetting));
            // Cryptography is set up from the project setting before the ready flag is set, so the
            // first request a button sends already has an instance to use.
            CryptographyHandler.CreateInstance(pGameProjectSetting.Cryptography);

            // Set last, so OnGUI draws the buttons only after both the HTTP table and the
            // cryptography instance exist.
            isServiceSettingReady = true;
        });
    }

    private void OnGUI()
    {
        // OnGUI can run several times per frame, once for each IMGUI event; this early return
        // comes before any Begin call, so no layout group is left open on this path.
        if (isServiceSettingReady == false)
        {
            GUILayout.Label("Service Setting Is Not Get Ready!");
            return;
        }

        // Everything below sits inside one scroll view, closed by the EndScrollView at the end of
        // this method; each Begin/EndHorizontal pair must stay balanced inside it, or IMGUI
        // reports layout errors.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        // GUILayout.Button returns true only for the click event, so each request block runs once
        // per click even though OnGUI itself runs many times.
        if (GUILayout.Button("Check Service"))
        {
            // Passes null as the second argument, so this check is fired without a handler in this
            // class.
            ServerUtility.CheckService(ServerType.MASTER, null);
        }

        GUILayout.Label("= Register =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Guest Register"))
        {
            // A guest account passes the device identifier twice, both as the device id and as the
            // account-type id.
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            RegisterRequestDTO requestDTO = new RegisterRequestDTO(deviceId, AccountType.GUEST, deviceId);
            SendRegisterMessage(requestDTO);
        }

        if (GUILayout.Button("Facebook Register"))
        {
            // The Facebook variant keeps the real device id but swaps in a fixed third-party id
            // string.
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            string thirdPartyId = "fb1234567890";
            RegisterRequestDTO requestDTO = new RegisterRequestDTO(deviceId, AccountType.FACEBOOK, thirdPartyId);
            SendRegisterMessage(requestDTO);
        }
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Login"))
        {
            LoginRequestDTO requestDTO = new LoginRequestDTO(Tester);
            // The callback reads pResponse.Information, so it depends on that member of the login
            // response being set when the handler is called.
            HTTPHandler.Instance.SendThenReceive<LoginResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log(pResponse.Information.ToDebugMessage());
            });
        }

        if (GUILayout.Button("Daily Reward"))
        {
            // The login date is passed as a plain preformatted string, not a DateTime, so the
            // request carries whatever this text holds.
            string loginDate = "2018/6/3";
            DailyRewardRequestDTO requestDTO = new DailyRewardRequestDTO(Tester, loginDate);
            HTTPHandler.Instance.SendThenReceive<DailyRewardResponseDTO>(requestDTO, (pResponse) => {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }

        if (GUILayout.Button("Binding"))
        {
            // Binding uses a fixed device id string instead of SystemInfo.deviceUniqueIdentifier,
            // so it targets that device and not the one running the panel.
            string deviceId = "57ed5d6a-b52e-45e8-b8ed-dd79febe86fa";
            string thirdPartyId = "fb1234567890";
            BindingRequestDTO requestDTO = new BindingRequestDTO(deviceId, AccountType.FACEBOOK, thirdPartyId);
            HTTPHandler.Instance.SendThenReceive<BindingResponseDTO>(requestDTO, (pResponse) => {
                // Only the fail reason is logged; the rest of the binding response is not shown.
                Debug.Log($"Fail Reason: {pResponse.FailReason}");
            });
        }

        if (GUILayout.Button("Change Player Name"))
        {
            // Uses the NAME member of ModifiedDataType to pick which field of the player data the
            // server updates; the string is the new value.
            PlayerDataRequestDTO requestDTO = new PlayerDataRequestDTO(Tester, ModifiedDataType.NAME, "I'm No.1");
            HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log($"Update Result: {pResponse.Result}");
            });
        }

        if (GUILayout.Button("Get All Active Activities"))
        {
            ActivityStatusRequestDTO requestDTO = new ActivityStatusRequestDTO(Tester);
            HTTPHandler.Instance.SendThenReceive<ActivityStatusResponseDTO>(requestDTO, (pResponse) => {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }

        if (GUILayout.Button("Get Activity Id, Selected Camp, Buff Times"))
        {
            WorldWarActivityStatusRequestDTO requestDTO = new WorldWarActivityStatusRequestDTO(Tester);
            HTTPHandler.Instance.SendThenReceive<WorldWarActivityStatusResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }

        if (GUILayout.Button("Join Camp"))
        {
            // Goes through JoinCamp, so a successful join may also send a second, broadcast
            // request (see JoinCamp).
            JoinCamp(WorldWarCamp.CAMP_RED);
        }

        if (GUILayout.Button("Get Activity Battlefield Record"))
        {
            string stageId = "Battlefield004";
            // The record is requested for one stage id and one camp; another camp needs a new
            // request with a different WorldWarCamp value.
            ActivityRecordRequestDTO requestDTO = new ActivityRecordRequestDTO(Tester, stageId, WorldWarCamp.CAMP_RED);
            HTTPHandler.Instance.SendThenReceive<ActivityRecordResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }

        if (GUILayout.Button("Formation"))
        {
            // The order of ids in this array is the formation order that is sent.
            string[] characterIdSequence = new string[]{ "0", "1", "3", "2" };
            FormationRequestDTO requestDTO = new FormationRequestDTO(Tester, characterIdSequence);
            HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log($"Update Result: {pResponse.Result}");
            });
        }

        if (GUILayout.Button("Stage Completed"))
        {
            ActivityInformation activityInformation = new ActivityInformation(1, "MaterialActivity1");
            // Extra stage information is passed as null on purpose here, so the request is built
            // with no extra stage data.
            StageExtraInformation stageExtraInformation = null;
            StatisticalInformation statisticalInformation = new StatisticalInformation(0);
            StageCompletedRequestDTO requestDTO = new StageCompletedRequestDTO(Tester, "3010001", activityInformation, stageExtraInformation, statisticalInformation);
            HTTPHandler.Instance.SendThenReceive<StageCompletedResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }

        if (GUILayout.Button("Get Scores"))
        {
            ScoreRequestDTO requestDTO = new ScoreRequestDTO(Tester);
            HTTPHandler.Instance.SendThenReceive<ScoreResponseDTO>(requestDTO, (pResponse) =>
            {
                // Each dictionary entry is one battlefield id mapped to a list of per-camp scores.
                foreach (KeyValuePair<string, List<int>> activityKeyValuePair in pResponse.BattlefieldScores)
                {
                    string debugMessage = activityKeyValuePair.Key;
                    // Only indexes 0 and 1 are read, so each list must hold at least two scores or
                    // List indexing throws ArgumentOutOfRangeException inside the callback.
                    for (int i = 0; i < 2; ++i)
                    {
                        int score = activityKeyValuePair.Value[i];
                        // The list index is cast to a camp, so index 0 prints as the camp whose
                        // underlying value is 0 and index 1 as the camp with value 1; a list [5,
                        // 7] yields two lines, 5 under the first camp and 7 under the second.
                        debugMessage += $"\n- {(WorldWarCamp)(byte)i}: {score}";
                    }

                    Debug.Log(debugMessage);
                }

                string debugMessageForTotalScores = $"Total score";
                // Totals come from GetTotalScores on the response and are printed as one block,
                // each camp on its own line.
                foreach (KeyValuePair<WorldWarCamp, int> keyValuePair in pResponse.GetTotalScores())
                {
                    debugMessageForTotalScores += $"\n{keyValuePair.Key}: {keyValuePair.Value}";
                }
                Debug.Log(debugMessageForTotalScores);
            });
        }

        if (GUILayout.Button("Get Top Scores"))
        {
            TopScoreRequestDTO requestDTO = new TopScoreRequestDTO(Tester);
            HTTPHandler.Instance.SendThenReceive<TopScoreResponseDTO>(requestDTO, (pResponse) =>
            {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }

        GUILayout.Label("= Buy Goods =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Buy Group Score Buff"))
        {
            string goodsId = "BG001";
            string battlefieldId = "Battlefield004";
            // Battlefield buffs pass the battlefield id as a fourth argument; the character, coin
            // and material buttons below omit that argument entirely.
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.BATTLEFIELD, goodsId, battlefieldId);
            SendBuyGoodsMessage(requestDTO);
        }

        if (GUILayout.Button("Buy Personal Score Buff"))
        {
            string goodsId = "BG002";
            string battlefieldId = "Battlefield004";
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.BATTLEFIELD, goodsId, battlefieldId);
            SendBuyGoodsMessage(requestDTO);
        }

        if (GUILayout.Button("Buy Character"))
        {
            string goodsId = "10010";
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.CHARACTER, goodsId);
            SendBuyGoodsMessage(requestDTO);
        }

        if (GUILayout.Button("Buy Weapon"))
        {
            string goodsId = "3";
            string serialNumber = "3";
            // For weapons the serial number is passed third and the goods id fourth; both hold the
            // same text here, so swapping them would not change this request.
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.WEAPON, serialNumber, goodsId);
            SendBuyGoodsMessage(requestDTO);
        }

        if (GUILayout.Button("Buy Equip"))
        {
            string goodsType = "0";
            string serialNumber = "6";
            // For equipment the fourth argument carries a goods-type string in place of a
            // battlefield or goods id.
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.EQUIP, serialNumber, goodsType);
            SendBuyGoodsMessage(requestDTO);
        }

        if (GUILayout.Button("Buy Coin"))
        {
            string goodsId = "CoinPackage1";
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.COIN, goodsId);
            SendBuyGoodsMessage(requestDTO);
        }

        if (GUILayout.Button("Buy Material"))
        {
            string goodsId = "MaterialPackage1";
            BuyGoodsRequestDTO requestDTO = new BuyGoodsRequestDTO(Tester, GoodsType.MATERIAL, goodsId);
            SendBuyGoodsMessage(requestDTO);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Exchange =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Exchange Diamond"))
        {
            string transactionCode = "TestTrasactionCode";
            string cardSerialNumber = "DiamondPackage1";
            // Uses the transaction-code branch of CodeType, pairing the code with a card serial
            // number.
            ExchangeRequestDTO requestDTO = new ExchangeRequestDTO(Tester, CodeType.TRASACTION, transactionCode, cardSerialNumber);
            HTTPHandler.Instance.SendThenReceive<ExchangeResponseDTO>(requestDTO, (pResponse) =>
            {
                string debugMessage = pResponse.ToDebugMessage();
                // Only NONE counts as success; any other fail reason goes through LogError so it
                // stands out in the console.
                if (pResponse.FailReason == ExchangeFailReasonType.NONE)
                {
                    Debug.Log(debugMessage);
                }
                else
                {
                    Debug.LogError(debugMessage);
                }
            });
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Upgrade Wearing =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Upgrade Weapon"))
        {
            string upgradeLevel = "1";
            string changeMagnification = "0";
            // The level and magnification are sent as strings; the weapon sample sends "0" and the
            // equipment sample "1" as magnification.
            EquipUpgradeRequestDTO requestDTO = new EquipUpgradeRequestDTO(Tester, CharacterWearing.WEAPON, upgradeLevel, changeMagnification);
            SendEquipUpgradeMessage(requestDTO);
        }

        if (GUILayout.Button("Upgrade Equip"))
        {
            string upgradeLevel = "1";
            string changeMagnification = "1";
            EquipUpgradeRequestDTO requestDTO = new EquipUpgradeRequestDTO(Tester, CharacterWearing.EQUIP, upgradeLevel, changeMagnification);
            SendEquipUpgradeMessage(requestDTO);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Activity Tasks =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Get Personal Tasks"))
        {
            TaskType taskType = TaskType.ACTIVITY_PERSONAL_TASK;
            // Personal tasks need no task id or extra parameter, so GetTaskStatus falls back to
            // its empty-string defaults.
            GetTaskStatus(taskType);
        }

        if (GUILayout.Button("Get Interfere Task"))
        {
            TaskType taskType = TaskType.ACTIVITY_CAMP_TASK;
            string taskId = "InterfereTask0";
            string battlefieldId = "Battlefield004";
            // Camp tasks pass a task id and put the battlefield id in the extra-parameter slot.
            GetTaskStatus(taskType, taskId, battlefieldId);
        }

        if (GUILayout.Button("Get Supply Task"))
        {
            TaskType taskType = TaskType.ACTIVITY_CAMP_TASK;
            string taskId = "SupplyTask0";
            string battlefieldId = "Battlefield004";
            GetTaskStatus(taskType, taskId, battlefieldId);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Claim Reward =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Claim Personal Task Reward"))
        {
            ClaimType claimType = ClaimType.PERSONAL_TASK;
            string id = "Task2";
            // No sequence number is given, so ClaimReward sends its default of -1.
            ClaimReward(claimType, id);
        }

        if (GUILayout.Button("Claim Mail Reward"))
        {
            ClaimType claimType = ClaimType.MAIL;
            string id = "0";
            int sequenceNunmber = 0;
            // Mail claims pass an explicit sequence number, here 0, in place of the -1 default
            // used by task claims.
            ClaimReward(claimType, id, sequenceNunmber);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Mail =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("[Test] Send Mail"))
        {
            string recipientId = "TestPlayer";
            string contentId = "0";
            // Sends mail to the same name given to Tester, so the mail can then be fetched with
            // Receive Mail using the same account.
            SendContent(recipientId, contentId);
        }

        if (GUILayout.Button("Receive Mail"))
        {
            ReceiveMailRequestDTO requestDTO = new ReceiveMailRequestDTO(Tester);
            HTTPHandler.Instance.SendThenReceive<ReceiveMailResponseDTO>(requestDTO, (pResponse) => {
                Debug.Log(pResponse.ToDebugMessage());
            });
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Read Content =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Read Mail"))
        {
            // Marks the mail items whose sequence numbers are in this array as read; here only
            // number 0.
            int[] sequenceNumbers = { 0 };
            ReadContent(sequenceNumbers);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Messages =");
        if (GUILayout.Button("Previous War Top Player Join"))
        {
            // Sends the broadcast directly, without the IsPreviousWarTopPlayer check that JoinCamp
            // applies first.
            BroadcastPreviousWarTopPlayerJoin(WorldWarCamp.CAMP_RED);
        }

        GUILayout.Label("= Equipment =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Change Weapon"))
        {
            string nextWearingId = "3";
            // The replacement weapon is sent with an empty accessory list, not null, so no
            // accessories go with it.
            WeaponData replaceWeapon = new WeaponData(){ Id = "3", Level = 1, EquippedAccessories = new List<AccessoryProductionData>() };
            EquipRequestDTO requestDTO = new EquipRequestDTO(Tester, CharacterWearing.WEAPON, nextWearingId, replaceWeapon);
            SendChangeWearingMessage(requestDTO);
        }

        if (GUILayout.Button("Change Equip"))
        {
            string nextWearingId = "0";
            // The equipment sample sends "0" as the next wearing id while the replaced item has id
            // "1" and level 2.
            EquipData replaceEquip = new EquipData(){ Id = "1", Level = 2, EquippedAccessories = new List<AccessoryProductionData>() };
            EquipRequestDTO requestDTO = new EquipRequestDTO(Tester, CharacterWearing.EQUIP, nextWearingId, replaceEquip);
            SendChangeWearingMessage(requestDTO);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("= Accessories =");
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Manufacture Weapon Accessory"))
        {
            CharacterWearing type = CharacterWearing.WEAPON;
            string accessoryLevel = "3";
            string materialLevel = "3";
            // Manufacture takes accessory and material levels as strings; the weapon sample uses
            // level 3 material and the equipment sample level 1.
            ManufactureAccessoryRequestDTO requestDTO = new ManufactureAccessoryRequestDTO(Tester, type, accessoryLevel, materialLevel);
            SendManufactureAccessory(requestDTO);
        }

        if (GUILayout.Button("Manufacture Equip Accessory"))
        {
            CharacterWearing type = CharacterWearing.EQUIP;
            string accessoryLevel = "3";
            string materialLevel = "1";
            ManufactureAccessoryRequestDTO requestDTO = new ManufactureAccessoryRequestDTO(Tester, type, accessoryLevel, materialLevel);
            SendManufactureAccessory(requestDTO);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Replace Weapon Accessory"))
        {
            CharacterWearing type = CharacterWearing.WEAPON;
            string accessoryLevel = "3";
            string wearingId = "3";
            int slotNumber = 0;
            // Replacement targets one slot on one worn item: type, accessory level, the item's
            // wearing id and a zero-based-looking slot number, here 0.
            ReplaceAccessoryRequestDTO requestDTO = new ReplaceAccessoryRequestDTO(Tester, type, accessoryLevel, wearingId, slotNumber);
            SendReplaceAccessory(requestDTO);
        }

        if (GUILayout.Button("Replace Equip Accessory"))
        {
            CharacterWearing type = CharacterWearing.EQUIP;
            string accessoryLevel = "3";
            string wearingId = "1";
            int slotNumber = 0;
            ReplaceAccessoryRequestDTO requestDTO = new ReplaceAccessoryRequestDTO(Tester, type, accessoryLevel, wearingId, slotNumber);
            SendReplaceAccessory(requestDTO);
        }

        GUILayout.EndHorizontal();
        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Shared by both register buttons; only the returned player id is logged.
    /// </summary>
    private void SendRegisterMessage(RegisterRequestDTO pRequestDTO)
    {
        HTTPHandler.Instance.SendThenReceive<RegisterResponseDTO>(pRequestDTO, (pResponse) =>
        {
            Debug.Log($"Player Id: {pResponse.PlayerId}");
        });
    }

    /// <summary>
    /// Shared by every buy button, whatever the goods type: a NONE fail reason logs normally,
    /// anything else logs as an error.
    /// </summary>
    private void SendBuyGoodsMessage(BuyGoodsRequestDTO pRequestDTO)
    {
        HTTPHandler.Instance.SendThenReceive<BuyGoodsResponseDTO>(pRequestDTO, (pResponse) =>
        {
            string debugMessage = pResponse.ToDebugMessage();
            if (pResponse.FailReason == BuyFailReasonType.NONE)
            {
                Debug.Log(debugMessage);
            }
            else
            {
                Debug.LogError(debugMessage);
            }
        });
    }

    /// <summary>
    /// Same success/error split as the buy helper, keyed on the equipment-upgrade fail reason.
    /// </summary>
    private void SendEquipUpgradeMessage(EquipUpgradeRequestDTO pRequestDTO)
    {
        HTTPHandler.Instance.SendThenReceive<EquipUpgradeResponseDTO>(pRequestDTO, (pResponse) =>
        {
            string debugMessage = pResponse.ToDebugMessage();
            if (pResponse.FailReason == EquipUpgradeFailReasonType.NONE)
            {
                Debug.Log(debugMessage);
            }
            else
            {
                Debug.LogError(debugMessage);
            }
        });
    }

    /// <summary>
    /// Logs the response in every case, with no success/error split.
    /// </summary>
    private void SendChangeWearingMessage(EquipRequestDTO pRequestDTO)
    {
        HTTPHandler.Instance.SendThenReceive<EquipResponseDTO>(pRequestDTO, (pResponse) =>
        {
            Debug.Log(pResponse.ToDebugMessage());
        });
    }

    /// <summary>
    /// Logs manufacture results, splitting on ManufactureFailReasonType so failures show as errors.
    /// </summary>
    private void SendManufactureAccessory(ManufactureAccessoryRequestDTO pRequestDTO)
    {
        HTTPHandler.Instance.SendThenReceive<ManufactureAccessoryResponseDTO>(pRequestDTO, (pResponse) =>
        {
            string debugMessage = pResponse.ToDebugMessage();
            if (pResponse.FailReason == ManufactureFailReasonType.NONE)
            {
                Debug.Log(debugMessage);
            }
            else
            {
                Debug.LogError(debugMessage);
            }
        });
    }

    /// <summary>
    /// Logs replace results, splitting on ReplaceAccessoryFailReasonType in the same way.
    /// </summary>
    private void SendReplaceAccessory(ReplaceAccessoryRequestDTO pRequestDTO)
    {
        HTTPHandler.Instance.SendThenReceive<ReplaceAccessoryResponseDTO>(pRequestDTO, (pResponse) =>
        {
            string debugMessage = pResponse.ToDebugMessage();
            if (pResponse.FailReason == ReplaceAccessoryFailReasonType.NONE)
            {
                Debug.Log(debugMessage);
            }
            else
            {
                Debug.LogError(debugMessage);
            }
        });
    }

    /// <summary>
    /// Both optional parameters default to an empty string, so a caller asking for personal tasks
    /// passes only the task type.
    /// </summary>
    private void GetTaskStatus(TaskType pTaskType, string pTaskId = "", string pExtraParameter = "")
    {
        TaskStatusRequestDTO requestDTO = new TaskStatusRequestDTO(Tester, pTaskType, pTaskId, pExtraParameter);
        HTTPHandler.Instance.SendThenReceive<TaskStatusResponseDTO>(requestDTO, (pResponse) =>
        {
            Debug.Log(pResponse.ToDebugMessage());
        });
    }

    /// <summary>
    /// The sequence number defaults to -1 when the caller supplies none; mail claims pass a real
    /// number.
    /// </summary>
    private void ClaimReward(ClaimType pClaimType, string pId, int pSequenceNumber = -1)
    {
        ClaimRewardRequestDTO requestDTO = new ClaimRewardRequestDTO(Tester, pClaimType, pId, pSequenceNumber);
        HTTPHandler.Instance.SendThenReceive<ClaimRewardResponseDTO>(requestDTO, (pResponse) =>
        {
            string debugMessage = pResponse.ToDebugMessage();
            if (pResponse.FailReason == ClaimFailReasonType.NONE)
            {
                Debug.Log(debugMessage);
            }
            else
            {
                Debug.LogError(debugMessage);
            }
        });
    }

    /// <summary>
    /// Sends as Tester to the given recipient, and logs only the boolean result.
    /// </summary>
    private void SendContent(string pRecipientId, string pContentId)
    {
        SendContentRequestDTO requestDTO = new SendContentRequestDTO(Tester, pRecipientId, pContentId);
        HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>(requestDTO, (pResponse) =>
        {
            Debug.Log($"Update Result: {pResponse.Result}");
        });
    }

    /// <summary>
    /// The whole array goes in one request; the single boolean result covers all of the listed
    /// numbers together.
    /// </summary>
    private void ReadContent(int[] pSequenceNumbers)
    {
        ReadContentRequestDTO requestDTO = new ReadContentRequestDTO(Tester, pSequenceNumbers);
        HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>(requestDTO, (pResponse) =>
        {
            Debug.Log($"Update Result: {pResponse.Result}");
        });
    }

    /// <summary>
    /// Joining can lead to two requests: the join itself, then, only if the response flags the
    /// player as a previous war top player, a broadcast for the same camp, sent from inside this
    /// callback.
    /// </summary>
    private void JoinCamp(WorldWarCamp pCamp)
    {
        JoinCampRequestDTO requestDTO = new JoinCampRequestDTO(Tester, pCamp);
        HTTPHandler.Instance.SendThenReceive<JoinCampResponseDTO>(requestDTO, (pResponse) =>
        {
            Debug.Log(pResponse.ToDebugMessage());
            if (pResponse.IsPreviousWarTopPlayer)
            {
                // Passes the camp given to JoinCamp, not a value read from the response, so the
                // broadcast always names the camp that was requested.
                BroadcastPreviousWarTopPlayerJoin(pCamp);
            }
        });
    }

    /// <summary>
    /// Adds a server message of the TOP_PLAYER_JOIN condition for the given camp; called both from
    /// JoinCamp and from its own button.
    /// </summary>
    private void BroadcastPreviousWarTopPlayerJoin(WorldWarCamp pJoinedCamp)
    {
        AddMessageRequestDTO requestDTO = new AddMessageRequestDTO(Tester, BattlefieldActivityRecordCondition.TOP_PLAYER_JOIN, pJoinedCamp);
        HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>(requestDTO, (pResponse) =>
        {
            Debug.Log($"Add Message Result: {pResponse.Result}");
        });
    }
}
