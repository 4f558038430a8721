/*
 * Added by CampConfiguration.InitLeaderRoom to a camp's leader room trigger. A character of the
 * room's camp who walks in carrying the other camp's leader puts the leader down in the room. In
 * HIJACKED_LEADERS the room also gets the helicopter that flies the team out after the win.
 */
using Gunplay.Data;
using Gunplay.Feature;
using UnityEngine;

namespace Gunplay.Game
{
    public class LeaderRoom : MonoBehaviour
    {
        private const string HELICOPTER_PATH = "Prefab/GroundMark/HelicopterPerformance";

        public byte camp;

        public GameObject Helicopter { get; private set; }

        private void Start()
        {
            if (MatchData.Instance.GetStageGameMode() != GameMode.HIJACKED_LEADERS)
            {
                return;
            }

            GameObject helicopterRoot = new GameObject("HelicopterRoot");
            helicopterRoot.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            helicopterRoot.transform.position = transform.position;
            helicopterRoot.transform.localScale = new Vector3(5, 5, 1);

            Helicopter = Instantiate(Resources.Load(HELICOPTER_PATH) as GameObject);
            Helicopter.transform.SetParent(helicopterRoot.transform, false);
        }

        private void OnTriggerEnter(Collider pOther)
        {
            CharacterInputController cic = pOther.GetComponent<CharacterInputController>();
            if (cic == null || cic.Camp != camp || !cic.HasHostage() || cic.GetHostage().Camp == camp)
            {
                return;
            }

            cic.GetHostage().InRoom = true;
            cic.PutDownHostageToLeaderRoom(GetComponent<Collider>().bounds.center);
        }
    }
}
