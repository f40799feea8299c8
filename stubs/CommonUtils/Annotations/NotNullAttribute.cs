// Stand-in for CommonUtils: only what the plug-in uses.
using System;

namespace CommonUtils.Annotations
{
    /// <summary>
    /// Marks a value that must not be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
