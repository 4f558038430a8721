/*
 * A per-owner round-robin cache of ProjectileController objects, adding no behavior.
 */
using UnityEngine;
using CynoFen;

namespace Gunplay.Game
{
	public class ProjectileManager : CharacterCacheObjectManager<ProjectileController>
	{

	}

}
