/*
 * Account kinds with implicit values, so reordering the members changes what each number means.
 */
namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// 帳號類型 (類型 數值
    /// Guest 0
    /// Facebook 1
    /// Google 2
    /// </summary>
    public enum AccountType
    {
        GUEST,
        FACEBOOK,
        GOOGLE,
    }
}
