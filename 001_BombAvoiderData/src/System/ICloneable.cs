/*
 * Declares a Clone method that returns a copy typed as plain object.
 */
using System;
using System.Runtime.InteropServices;

namespace System
{
    [ComVisible(true)]
    public interface ICloneable
    {//http://msdn2.microsoft.com/en-us/library/system.icloneable.aspx
        Object Clone();
    }
}
