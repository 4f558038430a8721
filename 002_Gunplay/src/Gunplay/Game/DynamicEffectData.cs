/*
 * One live instance of a static effect definition, with the id of the unit that applied it, a
 * countdown, and a snapshot of the owner's SelfAttribute value. The effect's strength is computed
 * on demand from that snapshot plus the target's current attribute. It also classifies itself as a
 * debuff or a negative status so CharacterUnit can filter it.
 */
using System;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;
using Gunplay.Data;

namespace Gunplay.Game
{
    public class DynamicEffectData
    {
        /// <summary>
        /// The copy keeps the original's remaining time rather than resetting it.
        /// </summary>
        public DynamicEffectData(DynamicEffectData copyFrom)
        {
            OwnerID = copyFrom.OwnerID;
            RemainingTime = copyFrom.RemainingTime;
            EffectData = copyFrom.EffectData;
            OwnerAttributeValue = copyFrom.OwnerAttributeValue;
        }

        public DynamicEffectData(EffectData pStaticEffectData, CharacterUnit pOwnerUnit, byte pOwnerID)
        {
            EffectData = pStaticEffectData;

            if (pOwnerUnit == null)
            {
                OwnerAttributeValue = 0;
            }
            else
            {
                // Snapshotted at creation, so later changes to the owner's stats do not change
                // this effect's strength.
                OwnerAttributeValue = CharService.GetAttributeValue(pOwnerUnit, EffectData.SelfAttribute);
            }

            OwnerID = pOwnerID;
        }

        public int ID
        {
            get { return EffectData.ID; }
        }

        public byte OwnerID { get; private set; }
        public FP RemainingTime { get; set; }
        public EffectData EffectData { get; private set; }

        internal FP OwnerAttributeValue;

        /// <summary>
        /// The value is BaseValue plus an optional owner term and an optional target term. An
        /// attribute of -1 turns a term off. The target term reads the target's current value on
        /// each call, so the result can change while the effect is active.
        /// </summary>
        public FP CalculateEffectValue(CharacterUnit pTargetUnit)
        {
            FP value = EffectData.BaseValue;

            if (EffectData.SelfAttribute != -1)
            {
                value += CharService.CalculateWithOperator(OwnerAttributeValue, EffectData.SelfOperator, EffectData.SelfValue);
            }

            if (EffectData.TargetAttribute != -1)
            {
                FP targetAttributeValue = CharService.GetAttributeValue(pTargetUnit, EffectData.TargetAttribute);

                value += CharService.CalculateWithOperator(targetAttributeValue, EffectData.TargetOperator, EffectData.TargetValue);
            }

            return value;
        }

        /// <summary>
        /// The same calculation as above, but the target attribute is read through the
        /// escort-target lookup.
        /// </summary>
        public FP CalculateEffectValue(EscortTargetCharacter pTargetUnit)
        {
            FP value = EffectData.BaseValue;

            if (EffectData.SelfAttribute != -1)
            {
                value += CharService.CalculateWithOperator(OwnerAttributeValue, EffectData.SelfOperator, EffectData.SelfValue);
            }

            if (EffectData.TargetAttribute != -1)
            {
                FP targetAttributeValue = CharService.GetEscortTargetAttributeValue(pTargetUnit, EffectData.TargetAttribute);

                value += CharService.CalculateWithOperator(targetAttributeValue, EffectData.TargetOperator, EffectData.TargetValue);
            }

            return value;
        }

        /// <summary>
        /// An effect counts as a debuff when applying its operator to the target's current
        /// attribute value gives a smaller result. Non-Buff effects are never debuffs.
        /// </summary>
        public bool IsDebuff(CharacterUnit pTargetUnit)
        {
            if (EffectData.Type != (int)EffectType.Buff)
            {
                return false;
            }

            FP lTargetAttributeValue = CharService.GetAttributeValue(pTargetUnit, EffectData.Attribute);
            FP lEffectValue = CalculateEffectValue(pTargetUnit);
            FP lResultValue = CharService.CalculateWithOperator(lTargetAttributeValue, EffectData.Operator, lEffectValue);

            if (lResultValue < lTargetAttributeValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the Uncontrollable status counts as negative, and non-Status effects never do.
        /// </summary>
        public bool IsNegativeStatus()
        {
            if (EffectData.Type != (int)EffectType.Status)
            {
                return false;
            }

            EffectStatus lStatus = (EffectStatus)EffectData.Status;

            switch (lStatus)
            {
                case EffectStatus.Uncontrollable:
                    return true;
            }

            return false;
        }

        public DynamicEffectData Duplicate()
        {
            DynamicEffectData newData = new DynamicEffectData(this);

            return newData;
        }

        public void ResetRemainingTime()
        {
            RemainingTime = EffectData.Duration;
        }
    }
}
