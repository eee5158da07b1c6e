// Stand-in for Java.Lang.Object (the managed peer of a Java object) and Java.Interop's [Export].
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
    }
}
