/*
 * Models the faction-war status reply: the event id, the camp the player chose, and for each
 * battlefield key a list of buffs with their remaining time. BuffTime keeps the TimeLeft it
 * received unchanged and stores a client-side absolute expiry separately. An empty or null event
 * id means no war is running, and that decides what the debug text contains.
 */
using Gunplay.Game;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    public class BuffTime
    {
        [JsonProperty]
        public string EffectID { get; private set; }

        /// <summary>
        /// This holds the value received. It does not count down while the client runs.
        /// </summary>
        [JsonProperty]
        public TimeSpan TimeLeft { get; private set; }

        // Client Property:
        public DateTime ClientExpireTime { get; private set; }

        public BuffTime(string pEffectID, TimeSpan pTimeLeft)
        {
            EffectID = pEffectID;
            TimeLeft = pTimeLeft;
        }

        /// <summary>
        /// The only place ClientExpireTime is set. Until a caller supplies it, the value stays at
        /// DateTime's default, MinValue.
        /// </summary>
        public void SetClientExpireTime(DateTime pExpireTime)
        {
            ClientExpireTime = pExpireTime;
        }

        public string ToDebugMessage()
        {
            return string.Format("Effect '{0}' TimeLeft: {1}", EffectID, TimeSpanFormatter.ToTimeLeftString(TimeLeft));
        }
    }

    public class WorldWarActivityStatusResponseDTO
    {
        [JsonProperty]
        public string ActivityId { get; private set; }

        [JsonProperty]
        public WorldWarCamp SelectedCamp { get; private set; }

        [JsonProperty]
        public Dictionary<string, List<BuffTime>> BuffTimesInAllBattlefields { get; private set; }

        public WorldWarActivityStatusResponseDTO(string pActivityId, WorldWarCamp pSelectedCamp,
            Dictionary<string, List<BuffTime>> pBuffTimesInAllBattlefields)
        {
            ActivityId = pActivityId;
            SelectedCamp = pSelectedCamp;
            BuffTimesInAllBattlefields = pBuffTimesInAllBattlefields;
        }

        /// <summary>
        /// An event counts as running only when ActivityId is non-empty. ToDebugMessage reads
        /// SelectedCamp and the buff map only in that case.
        /// </summary>
        public bool IsWorldWarActivated()
        {
            return !string.IsNullOrEmpty(ActivityId);
        }

        public string ToDebugMessage()
        {
            var _Message = string.Empty;

            if(IsWorldWarActivated())
            {
                _Message += "The World War Was Is Running";

                _Message += string.Format("\n\nActivity Id: {0}", ActivityId);
                _Message += string.Format("\n\nSelected Camp: {0}", SelectedCamp);

                // Battlefields are listed in the dictionary's enumeration order. Each key gets its
                // own line, and its buffs follow indented by two spaces, each formatted by
                // BuffTime.ToDebugMessage.
                if (BuffTimesInAllBattlefields.Count > 0)
                {
                    _Message += "\n\nBuff Times In All Battlefields:";
                    foreach (var _Battlefield in BuffTimesInAllBattlefields)
                    {
                        _Message += string.Format("\n {0} BuffTimes:", _Battlefield.Key);
                        foreach (var _BuffTime in _Battlefield.Value)
                        {
                            _Message += string.Format("\n  {0}", _BuffTime.ToDebugMessage());
                        }
                    }
                }

                _Message += "\n";
            }
            else
            {
                _Message += "The World War Was Closed!";
            }

            return _Message;
        }
    }
}
