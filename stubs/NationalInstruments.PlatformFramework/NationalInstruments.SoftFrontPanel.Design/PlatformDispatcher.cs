// Stand-in for NationalInstruments.SoftFrontPanel.Design.PlatformDispatcher of the host: its UI thread's dispatcher.
using System.Threading.Tasks;

namespace NationalInstruments.SoftFrontPanel.Design
{
    /// <summary>
    /// The dispatcher of the host's UI thread.
    /// </summary>
    public sealed class PlatformDispatcher
    {
        /// <summary>Gets the dispatcher of the current thread.</summary>
        public static PlatformDispatcher Current { get; } = new PlatformDispatcher();

        /// <summary>
        /// Keeps the caller until the task completes.
        /// </summary>
        public void PushFrameUntilComplete(Task task)
        {
            task.GetAwaiter().GetResult();
        }
    }
}
