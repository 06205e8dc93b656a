using System;

namespace NMvp
{
    /// <summary>
    /// Base class of the hosts of an application.
    /// </summary>
    public abstract class Host : IHost
    {
        private string currentCathegory;
        /// <summary>
        /// Gets or sets the current cathegory; a different value raises OnCathegoryChanged.
        /// </summary>
        public string CurrentCathegory
        {
            get { return currentCathegory; }
            set
            {
                // The event fires only on an actual change. Assigning the current value, including
                // null to null, raises nothing.
                if (currentCathegory != value)
                {
                    currentCathegory = value;
                    // Handlers already see the new value. The old value is not passed.
                    if (OnCathegoryChanged != null)
                    {
                        OnCathegoryChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when you switch views
        /// </summary>
        public event EventHandler OnCathegoryChanged;

        /// <summary>
        /// Determines if the host itself is valid
        /// </summary>
        public abstract bool IsValid { get; set; }

        private object instanceKey;
        /// <summary>
        /// Gets or sets the current key of the view collection.
        /// </summary>
        public object InstanceKey
        {
            get { return instanceKey; }
            set { instanceKey = value; }
        }

        private long instanceId;
        /// <summary>
        /// Gets or sets the instance id of the host.
        /// </summary>
        public long InstanceId
        {
            get { return instanceId; }
            set { instanceId = value; }
        }

        private EditModes editMode;
        /// <summary>
        /// Gets or sets the edit mode of the application.
        /// </summary>
        public EditModes EditMode
        {
            get { return editMode; }
            set { editMode = value; }
        }

        private bool isReadOnly;
        /// <summary>
        /// Gets or sets whether or not the system is in readOnly mode.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }
    }
}
