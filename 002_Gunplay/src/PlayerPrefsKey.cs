/// <summary>
/// Named string constants, mostly key names, gathered in one place so every reader and writer uses
/// the same spelling: the player ID, location and return-to-screen flags, Facebook binding and name
/// data, tutorial and CG prefixes, first-stage and ending flags, and the default language, plus
/// YES, which is a value rather than a key.
/// </summary>
public class PlayerPrefsKey
{
	public const string PLAYER_ID = "PlayerId";
	public const string CURRENT_LOCATION = "CurrentLocation";
	public const string BACK_TO_MENU = "BackToMenu";
	public const string BACK_TO_STAGE_LIST = "BackToStageList";
	public const string BACK_TO_WORLD_MAP = "BackToWorldMap";
	public const string HAS_FACEBOOK_BINDING = "FacebookBinding";
	public const string CHANGE_TO_FACEBOOK_NAME = "ChangeToFacebookName";
	public const string FACEBOOK_NAME = "FacebookName";
	public const string FACEBOOK_FIRST_NAME = "FacebookFirstName";
	public const string FACEBOOK_ID = "FacebookID";
	public const string TUTORIAL_PASS_PREFIX = "TutorialPass";
	public const string CG_COMPLETE_PREFIX = "CGComplete";
	public const string FIRST_STAGE_PASSED = "FirstStagePassed";
	public const string DEFAULT_LANGUAGE = "DefaultLanguage";
	public const string ENDING_COMPLETE = "EndingComplete";
	public const string YES = "Yes";
}
