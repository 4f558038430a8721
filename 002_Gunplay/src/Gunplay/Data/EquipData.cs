/*
 * Equipment definition: the GoodsData fields plus a Dodge value in FP.
 */
using TrueSync;

namespace Gunplay.Data
{
	public class EquipData : GoodsData
	{
        public FP Dodge { get; set; }
    }
}
