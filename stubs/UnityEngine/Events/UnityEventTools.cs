// Stand-in for the Unity editor's UnityEditor.Events.UnityEventTools: a persistent call set up as the inspector
// would (the host wires a prefab's buttons with it).
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(call.Target as Object, call.Method.Name);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistentCall(call.Target as Object, call.Method.Name);
        }
    }
}
