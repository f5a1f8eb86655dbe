// Stand-in for the Unity engine's Resources: blank prefabs and blank assets (see Engine.Load).
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Engine.Load(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Engine.Load(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            // The request completes before it is returned, whereas Unity loads in the background
            // over later frames.
            request.loaded = Engine.Load(path, type);
            request.Complete();
            return request;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            Engine.Unload(assetToUnload);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}
