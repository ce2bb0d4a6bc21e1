// Stand-in for the part of Unity (the host engine, which can't run here) that the library calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field that Unity's serializer saves and loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// Unity calls these on an object before it saves it and after it has loaded its fields.
    /// </summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>
    /// Unity's console log; this stand-in writes to standard error.
    /// </summary>
    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}
