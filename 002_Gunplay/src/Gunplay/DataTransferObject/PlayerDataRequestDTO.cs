/*
 * Sends a typed change of player data to the MASTER server as a POST to api/playerData, keeping
 * the payload as text.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/playerData")]
    public class PlayerDataRequestDTO : BaseRequestDTO
    {
		public ModifiedDataType DataType;
		public string Data;

		public PlayerDataRequestDTO(BaseUserData User, ModifiedDataType DataType, object DataObject) : base(User)
		{
			this.DataType = DataType;
			// A string passes through as is, so text like abc is not re-encoded as the quoted JSON
			// string "abc"; anything else, null included, is serialized to JSON.
			if (DataObject is string)
			{
				this.Data = DataObject as string;
			}
			else
			{
				this.Data = JsonConvert.SerializeObject(DataObject);
			}
		}
    }
}
