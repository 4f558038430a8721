/*
 * The squad panel of a HUD: one slot (child) per member of the player's group. Selecting a member
 * hands the player's control to it: the member controlled so far goes back to the AI, the camera
 * follows the new one and CHANGED_CONTROL_PLAYER is raised.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Game;
using UnityEngine;

namespace Gunplay.UI
{
    public class CharacterInformationGroup : MonoBehaviour
    {
        private Dictionary<byte, CharacterInputController> Members = new Dictionary<byte, CharacterInputController>();
        private List<byte> MemberIds = new List<byte>();
        private byte SelectedId;

        /// <summary>
        /// Single player: a slot for every member of the local player's group.
        /// </summary>
        public void CreateCharacterMessageUI()
        {
            CharacterInputController localController = TrueSyncHolder.Instance.GetPlayer(TrueSyncHolder.Instance.LocalPlayer.Id);
            byte[] ids = TrueSyncHolder.Instance.GetIdGroup(localController.PlayerGroup);
            for (int i = 0; i < ids.Length; i++)
            {
                CreateCharacterMessageUI(i, TrueSyncHolder.Instance.GetPlayer(ids[i]));
            }
            RefreshSelectStatus();
        }

        public void CreateCharacterMessageUI(int pIndex, CharacterInputController pController)
        {
            Members[pController.ID] = pController;
            if (!MemberIds.Contains(pController.ID))
            {
                MemberIds.Add(pController.ID);
            }
            if (pIndex < transform.childCount)
            {
                Transform slot = transform.GetChild(pIndex);
                slot.name = pController.name;
                slot.gameObject.SetActive(true);
            }
        }

        public bool IsControllerInGroup(byte pId)
        {
            return Members.ContainsKey(pId);
        }

        public bool IsSelect(CharacterInputController pController)
        {
            return pController.ID == SelectedId;
        }

        public void OnSelectFirst()
        {
            SelectCharacter(MemberIds[0]);
        }

        /// <summary>
        /// The selected member is the one the player controls.
        /// </summary>
        public void RefreshSelectStatus()
        {
            foreach (var member in Members.Values)
            {
                if (!member.IsAIController)
                {
                    SelectedId = member.ID;
                }
            }
        }

        public void SelectCharacter(byte pId)
        {
            CharacterInputController next = Members[pId];
            CharacterInputController current;
            if (Members.TryGetValue(SelectedId, out current) && current != next)
            {
                current.SetController(next, true);
            }
            next.SetController(next, false);
            SelectedId = pId;

            if (next.StateController != null)
            {
                Camera.main.GetComponent<CameraFollower>().StartFollow(next.StateController.CameraFollowAnchor, null);
            }
            EventCenter.Notify(GameEvent.CHANGED_CONTROL_PLAYER, new ChangeControlPlayerEventData(next));
        }
    }
}
