/*
 * Base component for emulated services: subclasses say which requests they support and handle
 * them, and SendResponse passes a reply to OnResponse, dropping it when no handler is set.
 */
using System;
using UnityEngine;

public abstract class ServiceEmulator : MonoBehaviour
{
    public Action<object> OnResponse;

    public abstract bool IsSupport(object pRequest);
    public abstract void OnRequest(object pRequest);

    public void SendResponse(object pResponse)
    {
        if (OnResponse != null)
        {
            this.OnResponse(pResponse);
        }
    }
}
