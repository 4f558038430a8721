/*
 * Sends a request DTO and hands the response DTO to the callback.
 * TO_LOCAL_EMULATOR (until SetMode says otherwise, as this build has no game servers): the request
 * goes to NetworkSimulator, whose service emulators, started by the first request, answer in place
 * of the servers. TO_INTERNET: the request class's [Server], [HTTPMethod] and [Route] attributes
 * give the URL (web site of that server + route) and the verb; the body is the request as JSON,
 * coded by CryptographyHandler, and the answer is decoded and read back as TResponse. The callback
 * runs on the main thread; a failed request is logged and gets no callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using EvtaRio.Library.Cryptography;
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;
using UnityEngine;

namespace EvtaRio.Library
{
    public class HTTPHandler : MonoBehaviorSingleton<HTTPHandler>
    {
        private static readonly HttpClient client = new HttpClient();

        private TransmissionMode mode = TransmissionMode.TO_LOCAL_EMULATOR;
        private Dictionary<int, string> webSiteDictionary = new Dictionary<int, string>();

        public void SetMode(TransmissionMode pMode)
        {
            mode = pMode;
        }

        public void SetWebSiteDictionary(Dictionary<int, string> pWebSiteDictionary)
        {
            webSiteDictionary = pWebSiteDictionary;
        }

        public string GetWebSite(int pServerType)
        {
            return webSiteDictionary[pServerType];
        }

        public void SendThenReceive<TResponse>(object pRequest, Action<TResponse> pReceiveCallback)
        {
            if (mode == TransmissionMode.TO_LOCAL_EMULATOR)
            {
                MonoBehaviorSingleton<NetworkSimulator>.Instance.InitIfNeeded(mode);
                MonoBehaviorSingleton<NetworkSimulator>.Instance.SendRequest(pRequest, (pResponse) => pReceiveCallback((TResponse)pResponse));
            }
            else
            {
                StartCoroutine(SendToInternet(pRequest, pReceiveCallback));
            }
        }

        private IEnumerator SendToInternet<TResponse>(object pRequest, Action<TResponse> pReceiveCallback)
        {
            Type requestType = pRequest.GetType();
            string url = GetWebSite((int)requestType.GetCustomAttribute<ServerAttribute>().Type) + requestType.GetCustomAttribute<RouteAttribute>().Template;
            var message = new HttpRequestMessage(new HttpMethod(requestType.GetCustomAttribute<HTTPMethodAttribute>().Method.ToString()), url);
            message.Content = new StringContent(CryptographyHandler.Instance.Encode(JsonConvert.SerializeObject(pRequest)));

            Task<string> task = SendAsync(message);
            while (!task.IsCompleted)
            {
                yield return null;
            }

            if (task.IsFaulted)
            {
                Debug.LogError(string.Format("{0} {1} failed: {2}", message.Method, url, task.Exception.GetBaseException().Message));
                yield break;
            }
            pReceiveCallback(JsonConvert.DeserializeObject<TResponse>(CryptographyHandler.Instance.Decode(task.Result)));
        }

        private static async Task<string> SendAsync(HttpRequestMessage pMessage)
        {
            HttpResponseMessage response = await client.SendAsync(pMessage);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
