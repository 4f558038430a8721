/// <summary>
/// Explicit language ids from 0 to 9, with MAX placed at 4.
/// </summary>
public enum Language {
    English = 0,
    TraditionalChinese = 1,
    SimplifiedChinese = 2,
    Japanese = 3,
    MAX = 4,
    Italian = 5,
    Spanish = 6,
    French = 7,
    German = 8,
    Persian = 9
}
