/*
 * Declares the match manager contract that game code uses to read lockstep timing (ticks, delta
 * time, time), find players and their character controllers by byte id, and track which
 * controllers are alive. Controllers are kept in two id-keyed dictionaries, Controllers and
 * NoneControllers, each paired with an alive list that callers add to and remove from through the
 * matching methods. The contract also covers group membership and neighbours within a group,
 * per-camp living and dead counts, synced instantiation and the escort target.
 */
#define TS_LOG

using System.Collections.Generic;
using DG.Tweening;
using Gunplay.Character;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.Game;
using Gunplay.UI;
using TrueSync;
using UnityEngine;

public interface ITrueSyncManager
{
    TrueSyncConfig Config { get; }
    FP DeltaTime { get; }
    int Ticks { get; }
    int PlayerCount { get; }
    FP Time { get; }
    List<TSPlayerInfo> Players { get; }
    GameObject CharacterRoot { get; }
    Dictionary<byte, CharacterInputController> Controllers { get; }
    Dictionary<byte, CharacterInputController> NoneControllers { get; }

    List<CharacterInputController> AliveControllers { get; }

    List<CharacterInputController> AliveNoneControllers { get; }
    CharacterInputController GetControler(byte Id);
    CharacterInputController GetNoneControler(byte Id);
    TSPlayerInfo LocalPlayer { get; set; }

    void DoInitialization();
    void AddCharacterAtferInitStaticData(CharacterInputController cic);
    ITrueSyncBehaviour GetPlayer(int playerId);

    CharacterInputController GetSameGroupPlayer(byte pPlayerId);
    void AddNPCPlayer(PlayerStaticDataInfo playerInfo);
    Dictionary<byte, CharacterInputController> GetPlayerDict();
    /// <summary>
    /// Takes TrueSync fixed-point position and rotation, so placement is given in the deterministic
    /// types and not in Unity's float ones.
    /// </summary>
    GameObject SyncedInstantiate(GameObject prefab, TSVector position, TSQuaternion rotation);

    void UpdateCoroutines();
    void RemoveCharactersDict(byte Id);

    int GetAllCampNumber(byte camp);
    int GetAllDeadCampNumber(byte camp);
    void SetEscortTarget(EscortTarget et);
    EscortTarget GetEscortTarget();

    void AddAliveControllers(CharacterInputController cic);
    void RemoveAliveControllers(CharacterInputController cic);

    void AddAliveNoneControllers(CharacterInputController cic);
    void RemoveAliveNoneControllers(CharacterInputController cic);

    byte GetPreviousIdInGroup(CharacterInputController pCurrentController);
    byte GetNextIdInGroup(CharacterInputController pCurrentController);
    byte[] GetIdGroup(PlayerGroupType pType);
    PlayerGroupType GetPlayerGroup(byte pPlayerId);
}
