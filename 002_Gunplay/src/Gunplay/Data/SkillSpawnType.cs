/*
 * Skill spawn kinds Fly, Place and Bombing, fixed at 0 to 2.
 */
namespace Gunplay.Data
{
	public enum SkillSpawnType
	{
		Fly = 0,
		Place = 1,
		Bombing = 2
	}
}
