/*
 * First patch state: it loads the service and project settings. On success it registers the parsed
 * API sites with HTTPHandler, creates the cryptography handler and stores the data version. It
 * then moves to DOWNLOAD_PATCH_LIST when patching is enabled, or straight to PATCH_DATA_INIT
 * otherwise. If either setting is null, a disconnect dialog is shown whose confirm button reruns
 * OnEnter, retrying until both load.
 */
using Gunplay.Feature;
using EvtaRio.Library;
using EvtaRio.Library.Cryptography;
using EvtaRio.Library.DataTransmission;

namespace Gunplay.Patch
{
    public class DownloadDataVersion : PatchBaseState
    {
        public DownloadDataVersion(PatchState patchState)
            : base(patchState)
        {
        }

        public override void OnEnter()
        {
            patchState.SetMessage(90003);
            ServiceSettingLoader.Load(OnServiceSettingLoadFinished);
        }

        public override void OnProcess()
        {
        }

        private void OnServiceSettingLoadFinished(ServiceSetting pServiceSetting, GameProjectSetting pGameProjectSetting)
        {
            // Each missing setting is logged separately before the single retry dialog.
            if (pServiceSetting == null || pGameProjectSetting == null)
            {
                if (pServiceSetting == null)
                {
                    UnityEngine.Debug.LogError("Initial service setting load fail!");
                }

                if (pGameProjectSetting == null)
                {
                    UnityEngine.Debug.LogError("Initial game project setting load fail!");
                }

                patchState.OpenDisconnectUI(OnEnter);
                return;
            }

            // These setup steps run before the state change so that later states find the HTTP
            // sites and cryptography already in place.
            MonoBehaviorSingleton<HTTPHandler>.Instance.SetWebSiteDictionary(APIParser.Parse(pServiceSetting));
            CryptographyHandler.CreateInstance(pGameProjectSetting.Cryptography);
            patchState.DataVersion = pGameProjectSetting.DataVersion;
            ChangeToNextState();
        }

        private void ChangeToNextState()
        {
            if (!patchState.EnablePatch)
            {
                patchState.ChangeState(PatchState.State.PATCH_DATA_INIT);
            }
            else
            {
                patchState.ChangeState(PatchState.State.DOWNLOAD_PATCH_LIST);
            }
        }
    }
}
