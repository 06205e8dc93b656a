using System;

namespace NMvp.Core
{
    /// <summary>
    /// Data of the PresenterAdded event of a container.
    /// </summary>
    public class PresenterAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the event data.
        /// </summary>
        /// <param name="presenter">The presenter added.</param>
        /// <param name="isFirstCall">Whether the presenter runs through its init and load phases.</param>
        public PresenterAddedEventArgs(PresenterBase presenter, bool isFirstCall)
        {
            // Both values are fixed here; the event data offers no way to change them afterwards.
            this.presenter = presenter;
            this.isFirstCall = isFirstCall;
        }

        private PresenterBase presenter;
        /// <summary>
        /// Gets the presenter added.
        /// </summary>
        public PresenterBase Presenter
        {
            get { return presenter; }
        }

        private bool isFirstCall;
        /// <summary>
        /// Gets whether the presenter runs through its init and load phases.
        /// </summary>
        public bool IsFirstCall
        {
            get { return isFirstCall; }
        }
    }
}
