using UnityEngine;
namespace Gunplay.Data
{
	/// <summary>
	/// Table of MaterialData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class MaterialDataManager : CynoFen.StaticBase<string, MaterialData, MaterialDataManager>
	{

	}
}
