// Stand-in for Mono.Android's Android.Runtime: the binding attribute and handle ownership the app uses.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        /// <summary>
        /// The ids of a headless app are the ones its Resource class holds; nothing is remapped.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}
