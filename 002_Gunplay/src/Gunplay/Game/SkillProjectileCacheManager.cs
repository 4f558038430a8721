/*
 * A per-owner round-robin cache of SkillProjectileController objects, adding no behavior.
 */
using Gunplay.Data;
using UnityEngine;

namespace Gunplay.Game
{
    public class SkillProjectileCacheManager : CharacterCacheObjectManager<SkillProjectileController>
    {

    }
}
