// Stand-in for the Unity engine's UnityEngine.Serialization: the namespace the game names, with
// the FormerlySerializedAs attribute (the old name of a serialized field; no effect at run time).
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
