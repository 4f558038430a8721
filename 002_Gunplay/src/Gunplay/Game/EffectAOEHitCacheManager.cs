/*
 * A per-owner round-robin cache of ParticleSystemExtension objects, adding no behavior.
 */
using UnityEngine;

namespace Gunplay.Game
{
	public class EffectAOEHitCacheManager : CharacterCacheObjectManager<ParticleSystemExtension>
	{

	}

}
