/*
 * Wraps server-sent team member data and pairs it with the static ally definition found by its
 * AllyId. The rank comes from AllyService and scales the ally's HpUp bonus.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using CynoFen;

public class ClientTeamMemberData
{
    public ClientTeamMemberData(TeamMemberData pServerData)
    {
        SetTeamMemberData(pServerData);
        // This must run after SetTeamMemberData because it reads TeamMemberData. int.Parse throws
        // FormatException when AllyId is not numeric.
        AllyData = StaticBase<int, AllyData, AllyDataManager>.Instance.Find(int.Parse(TeamMemberData.AllyId));
    }

    public TeamMemberData TeamMemberData { get; private set; }
    public AllyData AllyData { get; private set; }

    public int GetRank()
    {
        return AllyService.GetRank(this);
    }

    /// <summary>
    /// Rank 3 with an HpUp of 20 gives 60.
    /// </summary>
    public int GetTotalHpUp()
    {
        return GetRank() * AllyData.HpUp;
    }

    /// <summary>
    /// Replacing the data later does not refresh AllyData, which keeps the ally found at
    /// construction.
    /// </summary>
    public void SetTeamMemberData(TeamMemberData pData)
    {
        TeamMemberData = pData;
    }
}
