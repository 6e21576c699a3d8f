// Stand-in for SerializeReferenceExtensions: the inspector attributes, which do nothing outside the editor.
using System;

namespace MackySoft.SerializeReferenceExtensions
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class AddTypeMenuAttribute : Attribute
    {
        public AddTypeMenuAttribute(string menuName) { }
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SubclassSelectorAttribute : Attribute
{
}
