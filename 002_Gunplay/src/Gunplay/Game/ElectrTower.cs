/*
 * Shows damage-stage effects on a tower as its health drops. Start subscribes CheckHPData to the
 * character's HP changes and sizes its shadow, and each HP change maps the health ratio to one of
 * three pooled effect objects. Only one effect object is held at a time, so switching stages
 * returns the previous one to the pool. When the third stage's particle animation times out, the
 * tower model is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Gunplay.Feature;
using Gunplay.Game;
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class ElectrTower : MonoBehaviour
    {
        private CharacterInputController ElectrTowerCharController;

        private const string LEVEL_1_ACT_NAME = "Effect/[Effect_BP]/Effect_BP_39_01";
        private const string LEVEL_2_ACT_NAME = "Effect/[Effect_BP]/Effect_BP_39_02";
        private const string LEVEL_3_ACT_NAME = "Effect/[Effect_BP]/Effect_BP_39_03";
        private const float LEVEL_1_NUMBER = 0.75f;
        private const float LEVEL_2_NUMBER = 0.5f;

        private string NowType;
        private string NextType;
        private GameObject ActObject;

        /// <summary>
        /// The shadow is flattened to zero Y scale and set to 1.5 times the NavMeshObstacle
        /// footprint, e.g. a 2 by 4 obstacle gives 3 by 6.
        /// </summary>
        void Start()
        {
            ElectrTowerCharController = gameObject.GetComponent<CharacterInputController>();
            if (ElectrTowerCharController == null)
            {
                Debug.LogError("ElectrTowerCharController is Null ");
            }

            ElectrTowerCharController.Unit.HPData.ValueChangedCallback += CheckHPData;
            var mNavMeshObstacle = gameObject.GetComponentInChildren<UnityEngine.AI.NavMeshObstacle>();
            if (mNavMeshObstacle != null)
            {
                var shadow = ElectrTowerCharController.StateController.GetShadow();
                shadow.transform.localScale = new Vector3(mNavMeshObstacle.size.x * 1.5f, 0f, mNavMeshObstacle.size.z * 1.5f);
            }
        }

        /// <summary>
        /// The stage comes from s = Value / MaxValue: 60/100 gives 0.6, which is in (0.5, 0.75], so
        /// Act1; 30/100 gives Act2; 0 gives Act3. Above 0.75 NextType keeps its old value, so it
        /// stays null until the first drop and keeps the last stage if health rises again.
        /// </summary>
        void CheckHPData(BaseMinMaxValue HPData)
        {
            float s = HPData.Value.ToFloat() / HPData.MaxValue.ToFloat();

            if (s <= LEVEL_1_NUMBER && s > LEVEL_2_NUMBER)
            {
                NextType = GameObjectHolder.ElectrTower_Act1_Name;
            }
            else if (s <= LEVEL_2_NUMBER && HPData.IsOverThanZero())
            {
                NextType = GameObjectHolder.ElectrTower_Act2_Name;
            }

            if (!HPData.IsOverThanZero())
            {
                NextType = GameObjectHolder.ElectrTower_Act3_Name;
            }

            // An effect is spawned only when the stage changes, so repeated hits within one stage
            // leave the current effect in place.
            if (NowType != NextType)
            {
                NowType = NextType;
                ActObject = AddAct(NowType);
                ActObject.transform.position = gameObject.transform.position;
                ActObject.transform.rotation = ElectrTowerCharController.CharacterModel.transform.rotation;
                if (NowType == GameObjectHolder.ElectrTower_Act3_Name)
                {
                    ActObject.GetComponentInChildren<ParticleSystemAnimation>().TimeOutCallback += IsDead;
                }
            }
        }

        void IsDead()
        {
            ElectrTowerCharController.CharacterModel.SetActive(false);
        }

        GameObject AddAct(string name)
        {
            if (ActObject != null)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(ActObject);
                ActObject = null;
            }
            return GameObjectHolder.Instance.GetNextSkillHitCacheObject(name);
        }
    }
}
