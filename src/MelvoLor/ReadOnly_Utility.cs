using System;

namespace MelvoLor.Utility
{
    /// <summary>
    /// Marks a field the inspector shows but does not let the user edit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnly_Utility : Attribute
    {
    }
}
