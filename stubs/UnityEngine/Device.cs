// Stand-in for the Unity engine's device classes: Screen, Input (no touches), SystemInfo, Camera, Caching.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            // Fixed at 1136 by 640 in this stub, whatever the display.
            get { return 1136; }
        }

        public static int height
        {
            get { return 640; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }
    }

    public static class SystemInfo
    {
        // One id per data folder, so that each GAME_DATA_DIR is its own device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel
        {
            get { return "Headless"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }
    }

    public class Camera : Behaviour
    {
        public float depth;

        // The first enabled camera of the scene.
        public static Camera main
        {
            get
            {
                // The "MainCamera" tag that Unity requires is not checked here; the first enabled
                // camera found is returned.
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    if (((Camera)o).enabled)
                    {
                        return (Camera)o;
                    }
                }
                return null;
            }
        }
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            // Nothing is cleared here; the call just reports success.
            return true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
