// Stand-in for TNet and its server: the RFC/RCC attributes and the Target of a remote call.
using System;

namespace TNet
{
    /// <summary>
    /// Marks a method that a remote call (TNObject.Send) names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RFC : Attribute
    {
    }

    /// <summary>
    /// Marks a static method that TNManager.Instantiate calls by name to create an object from a
    /// prefab.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RCC : Attribute
    {
    }

    /// <summary>
    /// Who a remote function call goes to.
    /// </summary>
    public enum Target
    {
        Others,
    }
}
