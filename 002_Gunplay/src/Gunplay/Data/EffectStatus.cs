/*
 * Status effect ids 0 to 4, each glossed by its inline comment.
 */
namespace Gunplay.Data
{
	public enum EffectStatus
	{
		Invincible		= 0,	// 無敵
        Vampire			= 1, 	// 吸血
        Uncontrollable 	= 2, 	// 不可控
        Invisible 		= 3,	// 隱形
        Detection 		= 4,	// 偵測
	};
}
