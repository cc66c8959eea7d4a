using System;

namespace SyroLio.UI
{
    /// <summary>
    /// On a pop-up type: opening it closes an instance already open.
    /// </summary>
    public sealed class SingletoneAttribute : Attribute
    {
    }
}
