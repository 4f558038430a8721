/*
 * Skill spawn kinds Fly, Place, Bombing and Instant, fixed at 0 to 3.
 */
namespace Gunplay.Data
{
	public enum SkillSpawnType
	{
		Fly = 0,
		Place = 1,
		Bombing = 2,
		INSTANT = 3
	}
}
