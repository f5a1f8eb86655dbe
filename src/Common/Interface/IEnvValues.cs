/*
 * Lets the caller read server address, device and UUID identifiers, and the current time without
 * knowing their source.
 */
using System;

namespace Game.Common.Interface
{
    /// <summary>
    /// KPIManagerに渡す環境の値
    /// </summary>
    public interface IEnvValues
    {
        string GetServerURL();

        string GetDeviceID();

        string GetUUID();

        DateTime GetCurrentTime();
    }
}
