// Stand-in for the ScriptableObjectDropdown editor package: its attribute and the reference it fills.
using System;
using UnityEngine;

namespace ScriptableObjectDropdown
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ScriptableObjectDropdownAttribute : Attribute
    {
        public ScriptableObjectDropdownAttribute(Type baseType)
        {
        }
    }

    [Serializable]
    public class ScriptableObjectReference
    {
        public ScriptableObject value;
    }
}
