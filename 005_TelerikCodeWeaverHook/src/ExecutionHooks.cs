/*
 * Declares two static events, ShouldIntercept and DuringMethodCall, whose subscriptions are shared
 * across the whole AppDomain.
 */
using System.ComponentModel;

namespace Telerik.CodeWeaver.Hook
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ExecutionHooks
    {
        public static event ShouldInterceptEventHandler ShouldIntercept;

        public static event DuringMethodCallEventHandler DuringMethodCall;
    }
}
