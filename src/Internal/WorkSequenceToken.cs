/*
 * Gives callers control over a running sequence of tasks. CancelWork signals the shared
 * cancellation source, and WaitForCompletion blocks on each task in turn.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class WorkSequenceToken : IWorkSequenceToken
    {
        private readonly CancellationTokenSource _cancelTokenSource;
        private readonly IReadOnlyCollection<Task> _taskSequence;

        public WorkSequenceToken(CancellationTokenSource cancelTokenSource, IReadOnlyCollection<Task> taskSequence)
        {
            _cancelTokenSource = cancelTokenSource;
            _taskSequence = taskSequence;
        }

        public void CancelWork()
        {
            _cancelTokenSource.Cancel();
        }

        public void WaitForCompletion()
        {
            foreach (var task in _taskSequence)
            {
                // Wait throws if a task faulted or was canceled, which ends the loop before the
                // later tasks are waited on.
                task.Wait();
            }
        }
    }
}
