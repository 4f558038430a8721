/*
 * Downloads two JSON setting files in sequence and hands both to one callback. The project setting
 * is requested only after the service setting arrives. The callback therefore gets (null, null) if
 * the first download fails, (service, null) if the second fails, and both objects on success. The
 * base URL is read from the GameConfig file when the class is first used.
 */
using System;
using EvtaRio.Library;
using UnityEngine;
using Newtonsoft.Json;

namespace Gunplay.Feature
{
    public class ServiceSettingLoader
    {
        static readonly string SERVICE_SETTING_URL = TextLoader.LoadJsonFile<GameConfig>( "GameConfig" ).GetNetworkConfig( "fileserver" ) + "/Gunplay/ServerConfigurations/";
        const string SERVICE_SETTING = "servicesetting.json";
        const string PROJECT_SETTING = "projectsetting.json";

        public static void Load( Action<ServiceSetting, GameProjectSetting> pReceiveCallback )
        {
            // Both files are read from the folder for the app's major version.
            string majorVersion = VersionUtility.GetMajorVersion();
            string url = GetFullURL( majorVersion , SERVICE_SETTING );
            Debug.Log( "Service Setting URL: " + url );

            MonoBehaviorSingleton<WWWHandler>.Instance.Connect( url,
                ( pServiceSettingFile ) =>
                {
                    ServiceSetting serviceSetting = JsonConvert.DeserializeObject<ServiceSetting>( pServiceSettingFile.Text );
                    Debug.Log( "Download Service Setting Finished!" );

                    // Download Game Project Setting
                    url = GetFullURL( majorVersion , PROJECT_SETTING );
                    Debug.Log( "Game Data Status URL: " + url );
                    MonoBehaviorSingleton<WWWHandler>.Instance.Connect( url,
                        ( pProjectSettingFile ) =>
                        {
                            GameProjectSetting projectSetting = JsonConvert.DeserializeObject<GameProjectSetting>( pProjectSettingFile.Text );
                            Debug.Log( "Download Game Project Setting Finished!" );

                            if ( pReceiveCallback != null )
                                pReceiveCallback.Invoke( serviceSetting , projectSetting );
                        },
                        () =>
                        {
                            if ( pReceiveCallback != null )
                                pReceiveCallback.Invoke( serviceSetting , null );
                        } );
                },
                () =>
                {
                    if ( pReceiveCallback != null )
                        pReceiveCallback.Invoke( null , null );
                } );
        }

        private static string GetFullURL( string pVersion , string pFileName )
        {
            // Each part ends in a slash, so Uri appends the next part instead of replacing the
            // last segment. For example, major version 2 gives the base URL followed by
            // v2/servicesetting.json.
            Uri result = new Uri( new Uri( new Uri( SERVICE_SETTING_URL ) , string.Format( "v{0}/" , pVersion ) ) , pFileName );
            return result.ToString();
        }
    }
}
