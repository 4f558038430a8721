/*
 * Bridges player data to client types. ConvertData maps the database PlayerInformation onto the
 * transfer-object PlayerInformation by a JSON round trip. GetClientPlayerName reads the name from
 * the client's MainData singleton.
 */
using CosmosDatabaseLibrary.Utility;
using MasterWebApplication.Models.DatabaseStructure;
using EvtaRio.Library;
using Gunplay.Feature;

public class PlayerInformationHelper
{
    public static Gunplay.DataTransferObject.PlayerInformation ConvertData(PlayerInformation pInformation)
    {
        var result = Converter.Convert<Gunplay.DataTransferObject.PlayerInformation>(pInformation);
        return result;
    }

    public static string GetClientPlayerName()
    {
        var result = Gunplay.Feature.MainData.Instance.GetPlayerName();
        return result;
    }
}
