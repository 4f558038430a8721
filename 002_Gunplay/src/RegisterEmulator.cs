/*
 * Emulates registration by answering every register request with the fixed account name
 * TestPlayer, without reading the request.
 */
using Gunplay.DataTransferObject;

public class RegisterEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is RegisterRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        //暫時使用這個帳號於測試登入流程
        RegisterResponseDTO response = new RegisterResponseDTO("TestPlayer");

        SendResponse(response);
    }
}
