// Part of the stand-ins for XNA's GamerServices and Storage: the IAsyncResult that their Begin
// methods hand back, already completed, with the value that the matching End method returns.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal class CompletedAsyncResult : IAsyncResult
    {
        private readonly ManualResetEvent waitHandle = new ManualResetEvent(true);

        public CompletedAsyncResult(object value, object asyncState)
        {
            Value = value;
            AsyncState = asyncState;
        }

        /// <summary>What the End method returns.</summary>
        public object Value { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return waitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        /// <summary>
        /// Makes the result and hands it to the callback, as a finished operation does.
        /// </summary>
        public static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            CompletedAsyncResult result = new CompletedAsyncResult(value, state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }
    }
}
