using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Represents an action which could be performed by the user from the notification center.
    /// </summary>
    /// <remarks> This type and all of its operations are not thread safe.</remarks>
    internal sealed class NotificationAction : INotificationAction
    {
        /// <summary>
        /// Instantiates a new instance of <see cref="NotificationAction"/>.
        /// </summary>
        /// <param name="description">Human-readable description of this action.</param>
        /// <param name="action">Delegate that performs the action.</param>
        public NotificationAction(string description, Action action): this(description, action, true)
        {
        }

        /// <summary>
        /// Constructor that allows you to specify whether or not this action should dismiss any modal dialog.
        /// </summary>
        /// <param name="description">Human-readable description of this action.</param>
        /// <param name="action">Delegate that performs the action.</param>
        /// <param name="dismissModalDialog">True to close the modal dialog (if any), otherwise false.</param>
        public NotificationAction(string description, Action action, bool dismissModalDialog)
        {
            // No check is made for a null action. The single-action constructor defaults
            // DismissModalDialog to true.
            Description = description;
            Action = action;
            DismissModalDialog = dismissModalDialog;
        }

        /// <inheritdoc/>
        public string Description { get; private set; }

        /// <inheritdoc/>
        public Action Action { get; private set; }

        /// <inheritdoc/>
        public bool DismissModalDialog { get; private set; }
    }
}
