/*
 * Queues update actions and keeps the union of their behavior flags, so callers can see which
 * kinds of update are pending. Actions whose behavior is None are dropped when added. Handling
 * runs the queued actions in the order they were added, and only when the queue is not empty and
 * every action passes the predicate; after a full run the flags go back to None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class UpdateActionCollection : IUpdateActionCollection
    {
        private readonly Queue<IUpdateAction> _queue = new Queue<IUpdateAction>();

        /// <summary>
        /// The bitwise OR of the behaviors of actions added since the last full run; for example,
        /// adding an UpdateImmediately action and then an UpdateThenStop action sets both flags.
        /// </summary>
        private UpdateBehavior _updateBehaviorFlags;

        internal UpdateActionCollection()
        {
            _updateBehaviorFlags = UpdateBehavior.None;
        }

        public UpdateBehavior UpdateBehaviorFlags
        {
            get { return _updateBehaviorFlags; }
        }

        public static bool UpdateImmediately(IUpdateAction updateAction)
        {
            return updateAction.UpdateBehavior.HasFlag(UpdateBehavior.UpdateImmediately);
        }

        public static bool UpdateThenStop(IUpdateAction updateAction)
        {
            return updateAction.UpdateBehavior.HasFlag(UpdateBehavior.UpdateThenStop);
        }

        public static bool UpdateThenReinitialize(IUpdateAction updateAction)
        {
            return updateAction.UpdateBehavior.HasFlag(UpdateBehavior.UpdateThenReinitialize);
        }

        public static bool UpdateSelectivelyThenResume(IUpdateAction updateAction)
        {
            return updateAction.UpdateBehavior.HasFlag(UpdateBehavior.UpdateThenResume);
        }

        public void AddUpdateAction(IUpdateAction updateAction)
        {
            if (updateAction.UpdateBehavior == UpdateBehavior.None)
            {
                return;
            }

            _queue.Enqueue(updateAction);
            _updateBehaviorFlags = _updateBehaviorFlags | updateAction.UpdateBehavior;
        }

        public bool HandleUpdateActions()
        {
            return HandleUpdateActions(updateAction => true);
        }

        public bool HandleUpdateActions(Func<IUpdateAction, bool> predicate)
        {
            // All or nothing: if any queued action fails the predicate, none of them run, and the
            // queue and flags stay unchanged.
            if (!_queue.Any() || !_queue.All(predicate))
            {
                return false;
            }

            // Each action is dequeued before it runs, so if one throws it is already gone, the
            // later actions stay queued and the flags are not reset.
            while (_queue.Count != 0)
            {
                var updateAction = _queue.Dequeue();
                updateAction.Action();
            }

            _updateBehaviorFlags = UpdateBehavior.None;
            return true;
        }

        public void Clear()
        {
            _queue.Clear();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _queue.GetEnumerator();
        }

        public IEnumerator<IUpdateAction> GetEnumerator()
        {
            return _queue.GetEnumerator();
        }
    }
}
