/*
 * Account flow over the HTTP handler. Register creates a guest account named with a fresh GUID and
 * stores the returned player ID in PlayerPrefs. Login sends the current user data and stores the
 * returned player information. ChangeToFBName picks a stored Facebook name that fits a 16-unit
 * width, or else a truncated stored first name, and sends a name change. Register and Login show
 * the loading UI before sending and hide it when the response arrives, and every caller callback
 * runs only from a response or an early exit.
 */
using UnityEngine;
using Gunplay.UI;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using Gunplay.DataTransferObject;

namespace Gunplay.Feature
{
    public class LoginService : MonoBehaviour
    {

        private static System.Action OnInitAccountComplete;

        public static void Register(System.Action pOnRegisterDoneCallback)
        {
            // The same new GUID string is used as both the first and third request arguments.
            string guestName = System.Guid.NewGuid().ToString();
            RegisterRequestDTO request = new RegisterRequestDTO(guestName, AccountType.GUEST, guestName);
            SendRegisterMessage(request, pOnRegisterDoneCallback);
        }

        private static void SendRegisterMessage(RegisterRequestDTO pRegisterRequest, System.Action pOnRegisterDoneCallback)
        {
            UIService.ShowLoadingUI();
            MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<RegisterResponseDTO>(pRegisterRequest, (RegisterResponseDTO pRegisterResponse) =>
            {
                UIService.HideLoadingUI();
                Debug.Log(string.Format("Register Player ID: {0}", pRegisterResponse.PlayerId));
                // The server-assigned ID is saved under the "PlayerId" key before the caller's
                // callback runs.
                PlayerPrefsManager.SetKey("PlayerId", pRegisterResponse.PlayerId);

                if (pOnRegisterDoneCallback != null)
                    pOnRegisterDoneCallback.Invoke();
            });
        }

        public static void Login(System.Action pOnLoginDoneCallback)
        {
            UIService.ShowLoadingUI();
            LoginRequestDTO request = new LoginRequestDTO(MainData.Instance.UserData);
            MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<LoginResponseDTO>(request, (LoginResponseDTO pLoginResponse) =>
            {
                UIService.HideLoadingUI();
                MainData.Instance.UpdatePlayerInformation(pLoginResponse.Information);

                if (pOnLoginDoneCallback != null)
                    pOnLoginDoneCallback.Invoke();
            });
        }

        public static void ChangeToFBName (System.Action pNameChangeCallback)
        {
            string changeToName = string.Empty;
            string fbName = PlayerPrefsManager.GetKey<string>("FacebookName");
            // The key is deleted right after reading, so a stored name is tried once. Later calls
            // find it empty and just invoke the callback.
            PlayerPrefsManager.DeleteKey("FacebookName");

            if ( string.IsNullOrEmpty(fbName))
            {
                if (pNameChangeCallback != null)
                    pNameChangeCallback.Invoke();

                return;
            }

            char[] charArray = fbName.ToCharArray();
            int strByteCount = 0;
            int singleCharByteCount = 0;
            for(int i = 0 , count = charArray.Length ; i < count ; i++ )
            {
                // Width counting: each char's UTF-8 byte count is capped at 2. ASCII counts 1 and
                // most CJK counts 2, so "Alexander" is 9 and a three-character CJK name is 6.
                singleCharByteCount = System.Text.Encoding.UTF8.GetByteCount(charArray , i , 1);

                if (singleCharByteCount > 2)
                    singleCharByteCount = 2;

                strByteCount += singleCharByteCount;

            }

            // A full name of up to 16 units is sent unchanged.
            if (strByteCount <= 16)
            {
                changeToName = fbName;
                SendPlayerNameChangeRequest(changeToName , pNameChangeCallback);

                return;
            } 

            // A longer name falls back to the first name, whose key is also deleted after reading.
            string fbFirstName = PlayerPrefsManager.GetKey<string>("FacebookFirstName");
            PlayerPrefsManager.DeleteKey("FacebookFirstName");

            if (string.IsNullOrEmpty(fbFirstName))
            {
                if (pNameChangeCallback != null)
                    pNameChangeCallback.Invoke();

                return;
            }

           charArray = fbFirstName.ToCharArray();
           int totalLength = charArray.Length;
           strByteCount = 0;
           singleCharByteCount = 0;

           for (int i = 0 , count = charArray.Length; i < count; i++)
           {
                 singleCharByteCount = System.Text.Encoding.UTF8.GetByteCount(charArray, i, 1);

                if (singleCharByteCount > 2)
                    singleCharByteCount = 2;

                strByteCount += singleCharByteCount;

                // When a char pushes the count past 16, totalLength becomes that char's index, so
                // Substring keeps only the chars before it. Example: nine CJK chars reach 16 after
                // eight, the ninth gives 18, and eight chars are kept. If 16 is never passed, the
                // full length stays.
                if ( strByteCount > 16 )
                {
                    totalLength = i;
                    break;
                }
            }

            changeToName = fbFirstName.Substring(0 , totalLength);

            SendPlayerNameChangeRequest(changeToName , pNameChangeCallback);
        }

        public static void SendPlayerNameChangeRequest(string pNewName , System.Action pNameChangeCallback)
        {
            PlayerDataRequestDTO request = new PlayerDataRequestDTO(MainData.Instance.UserData,ModifiedDataType.NAME,pNewName);
            MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<BoolResponseDTO>(request, (BoolResponseDTO pPlayerDataResponse) =>
                     {
                         Debug.Log(string.Format("Player Name Change Result: {0}", pPlayerDataResponse.Result));

                         // The local name is updated only when the server reports success, but the
                         // callback runs either way.
                         if (pPlayerDataResponse.Result)
                             MainData.Instance.SetPlayerName(pNewName);

                         if (pNameChangeCallback != null)
                             pNameChangeCallback.Invoke();
                     });
        }

    }
}
