// Stand-in for AOT's MonoPInvokeCallbackAttribute: marks a method that native code calls back.
// Nothing reads it here.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
