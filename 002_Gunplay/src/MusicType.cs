/// <summary>
/// Music track keys, with None at the default value zero.
/// </summary>
public enum MusicType
{
    None,
    login_01,
    login_02,
    
    bgm_01
}
