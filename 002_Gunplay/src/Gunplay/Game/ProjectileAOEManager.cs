/*
 * A per-owner round-robin cache of plain ParticleSystem objects, adding no behavior.
 */
using Gunplay.Game;
using CynoFen;
using UnityEngine;
namespace Gunplay.Game
{
    public class ProjectileAOEManager : CharacterCacheObjectManager<ParticleSystem>
    {

    }
}
