/*
 * Holds an integer kept between 0 and MaxValue and remembers the value before the last change. It
 * notifies subscribers after every SetValue, Refill or accepted ChangeValue, even when the number
 * is unchanged.
 */
using System;

namespace EvtaRio.Library
{
    public class BaseMinMaxValue
    {
        public int PreviousValue { get; private set; }
        public int Value { get; private set; }
        public int MaxValue { get; protected set; }

        event Action<BaseMinMaxValue> _valueChangedCallback;
        public event Action<BaseMinMaxValue> ValueChangedCallback
        {
            add
            {
                // Removing before adding means a handler subscribed twice is still called only
                // once.
                _valueChangedCallback -= value;
                _valueChangedCallback += value;
            }
            remove
            {
                _valueChangedCallback -= value;
            }
        }

        public BaseMinMaxValue(int pInitialValue) : this(pInitialValue, pInitialValue)
        {
        }

        public BaseMinMaxValue(int pValue, int pMaxValue)
        {
            // MaxValue must be set before SetValue, since Clamp reads it; PreviousValue starts at
            // 0.
            MaxValue = pMaxValue;
            SetValue(pValue);
        }

        public virtual void ChangeValue(int pValue)
        {
            // Changes are ignored once the value is 0, so at 0 only SetValue or Refill can raise
            // it. E.g. 30 of 100 with ChangeValue(-50) gives -20, which is clamped to 0.
            if (IsOverThanZero())
            {
                int tValue = Value + pValue;
                SetValue(tValue);
            }
        }

        public bool IsOverThanZero()
        {
            return Value > 0;
        }

        public void Refill()
        {
            SetValue(MaxValue);
        }

        public void SetValue(int pValue)
        {
            int tValue = Clamp(pValue);

            PreviousValue = Value;
            Value = tValue;
            if (_valueChangedCallback != null) { _valueChangedCallback(this); }
        }

        private int Clamp(int pValue)
        {
            if (pValue <= 0)
            {
                pValue = 0;
            }

            if (pValue >= MaxValue)
            {
                pValue = MaxValue;
            }

            return pValue;
        }
    }
}
