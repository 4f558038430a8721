/*
 * A per-owner round-robin cache of ParticleSystemExtension objects, adding no behavior.
 */
using Gunplay.Data;
using UnityEngine;

namespace Gunplay.Game
{
    public class SkillHitCacheManager : CharacterCacheObjectManager<ParticleSystemExtension>
    {

    }
}
