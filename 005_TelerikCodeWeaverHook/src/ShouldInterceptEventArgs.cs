/*
 * Empty sealed EventArgs subclass with no data, hidden from editor member lists.
 */
using System;
using System.ComponentModel;

namespace Telerik.CodeWeaver.Hook
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ShouldInterceptEventArgs : EventArgs
    {
    }
}
