using System;
using System.Reflection;

namespace NMvp.QualityTools
{
    /// <summary>
    /// A helper class for micking events on dynamic view mocks.
    /// </summary>
    public class EventRaiser
    {
        /// <summary>
        /// Raises a specified event
        /// </summary>
        /// <param name="eventName">the name of the event to be raised</param>
        /// <param name="eventArgs">the <see cref="EventArgs"/> used in the event.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseEvent(string eventName, EventArgs eventArgs)
        {
            Type t = this.GetType();
            // This finds only a public method on the runtime type, so the protected
            // RaisePresenterAdded is not reached. An unknown name does nothing.
            MethodInfo mi = t.GetMethod("Raise" + eventName);
            if (mi != null)
            {
                // The target must take one parameter that accepts eventArgs.
                mi.Invoke(this, new object[] { eventArgs });
            }
        }
    }
}
