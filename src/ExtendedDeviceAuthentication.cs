/*
 * Lets a device authentication request carry a device id chosen by the caller.
 */
using System.Collections.Generic;

public class ExtendedDeviceAuthentication : GameSparks.Api.Requests.DeviceAuthenticationRequest {
    
    public ExtendedDeviceAuthentication() {
    }

    /// <summary>
    /// Removing the key first keeps Add from throwing when deviceId is already present.
    /// </summary>
    public void SetId(string id) {
        ((Dictionary<string,object>)JSONData).Remove("deviceId");
        ((Dictionary<string,object>)JSONData).Add("deviceId",id);
    }
}
