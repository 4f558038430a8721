/*
 * Tracks a bounded integer whose maximum can grow or shrink. Raising the maximum by N also raises
 * the current value by N: for example, max 10 and value 6 with a change of +4 gives max 14 and
 * value 10. Every change of the value goes through the base SetValue.
 */
namespace EvtaRio.Library
{
    public class FlexibleMinMaxValue : BaseMinMaxValue
    {
        public FlexibleMinMaxValue(int pMaxValue) : base(pMaxValue)
        {
        }

        /// <summary>
        /// Change the value of MaxValue
        /// </summary>
        /// <param name="pChangeValue">Represent the value changed</param>
        public void ChangeMaxValue(int pChangeValue)
        {
            MaxValue += pChangeValue;
            if (pChangeValue > 0)
            {
                ChangeValue(pChangeValue);
            }
            if (Value > MaxValue)
            {
                SetValue(Value);
            }
        }

        /// <summary>
        /// Turns a relative change into an absolute value, so that SetValue is the single path that
        /// stores a value.
        /// </summary>
        public override void ChangeValue(int pValue)
        {
            int value = Value + pValue;
            SetValue(value);
        }
    }
}
