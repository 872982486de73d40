// Stands in for the asynchronous results of XNA 4.0's console dialogs (Guide, StorageDevice):
// here every Begin* call finishes at once, so its result is already complete.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get; private set; }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
        public object Result { get; private set; }

        // Builds the finished result and runs the caller's callback with it.
        public static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            CompletedAsyncResult asyncResult = new CompletedAsyncResult { AsyncState = state, AsyncWaitHandle = new ManualResetEvent(true), Result = result };
            if (callback != null)
                callback(asyncResult);
            return asyncResult;
        }
    }
}
