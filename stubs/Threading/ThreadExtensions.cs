// Stand-in for Thread.SetProcessorAffinity, a method of the Xbox 360's .NET that desktop .NET
// lacks. There are no console hardware threads here, so it does nothing.
namespace System.Threading
{
    public static class ThreadExtensions
    {
        /// <summary>
        /// On the Xbox 360 this pinned the thread to the given hardware threads; here the
        /// operating system schedules it.
        /// </summary>
        public static void SetProcessorAffinity(this Thread thread, params int[] processorAffinity)
        {
        }
    }
}
