/*
 * Integer helpers that apply an amount and then clamp one side only. AddClamp caps at a maximum,
 * e.g. AddClamp(90, 20, 100) gives 100. SubtractClamp floors at zero, e.g. SubtractClamp(5, 8)
 * gives 0.
 */
namespace CosmosDatabaseLibrary.Utility
{
    public class Clamper
    {
        public Clamper()
        {
        }

        public static int AddClamp(int pValue, int pAmount, int pMaximum)
        {
            pValue += pAmount;
            if (pValue > pMaximum)
            {
                pValue = pMaximum;
            }

            return pValue;
        }

        public static int SubtractClamp(int pValue, int pAmount)
        {
            pValue -= pAmount;
            if (pValue < 0)
            {
                pValue = 0;
            }

            return pValue;
        }
    }
}
