/*
 * Where an AI character is heading: a locked target object (followed as it moves) or a fixed
 * position, plus a random offset within the dense-region follow distance, so that characters
 * going to the same place spread around it.
 */
using Gunplay.Data;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIMovement
    {
        private GameObject TargetObject;
        private Vector3 TargetPosition;
        private Vector3 RandomOffset;
        private Vector3 RememberedPosition;

        public void SetTargetLocked(GameObject pTarget)
        {
            TargetObject = pTarget;
            RandomOffset = Vector3.zero;
        }

        public void SetTargetLocked(Vector3 pPosition)
        {
            TargetObject = null;
            TargetPosition = pPosition;
            RandomOffset = Vector3.zero;
        }

        public GameObject GetMovementTarget()
        {
            return TargetObject;
        }

        public Vector3 GetMovementTargetPosition()
        {
            return TargetObject != null ? TargetObject.transform.position : TargetPosition;
        }

        public Vector3 GetNextPosition()
        {
            return GetMovementTargetPosition() + RandomOffset;
        }

        public void RandomAndRecalculateTargetPosition()
        {
            float radius = CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Dense_Region_Of_Follow").GetValueToFloat();
            Vector2 offset = Random.insideUnitCircle * radius;
            RandomOffset = new Vector3(offset.x, 0f, offset.y);
        }

        public void RememberMovementTargetPosition()
        {
            RememberedPosition = GetMovementTargetPosition();
        }

        public bool TargetPositionIsChanged()
        {
            return GetMovementTargetPosition() != RememberedPosition;
        }
    }
}
