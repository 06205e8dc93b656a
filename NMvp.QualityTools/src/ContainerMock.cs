using System;
using System.Collections.Generic;
using NMvp.Core;

namespace NMvp.QualityTools
{
    /// <summary>
    /// A helper base class for micking containers 
    /// </summary>
    public class ContainerMock : EventRaiser
    {
        /// <summary>
        /// Created lazily on first read of Presenters. ClearViews swaps in a new instance, so a
        /// reference taken earlier keeps its old entries.
        /// </summary>
        private Dictionary<string, PresenterBase> presenters;
        /// <summary>
        /// Returns a the list of presenters 
        /// added to this container.
        /// </summary>
        public Dictionary<string, PresenterBase> Presenters
        {
            get 
            {
                if (presenters == null)
                {
                    presenters = new Dictionary<string, PresenterBase>();
                }
                return presenters; 
            }
        }


        /// <summary>
        /// Created lazily like presenters. Only the bag-only AddView fills it; RemoveView and
        /// ClearViews empty it.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> keys;
        /// <summary>
        /// Returns a the list of Propertybags for added 
        /// presenters on this container.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design","CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public Dictionary<string, Dictionary<string, object>> Keys
        {
            get 
            {
                if (keys == null)
                {
                    keys = new Dictionary<string, Dictionary<string, object>>();
                }
                return keys; 
            }
        }

        /// <summary>
        /// Add a view and runs through the presenter lifecycle
        /// </summary>
        /// <param name="propertyBag">the properties for the presenter</param>
        /// <returns></returns>
        public IContainerItem AddView(Dictionary<string, object> propertyBag)
        {
            // A fresh Guid string gives each call its own key, so Keys.Add does not hit a
            // duplicate key.
            Guid g = Guid.NewGuid();
            string key = g.ToString();
            // The bag is stored before the virtual overload runs. If that overload throws, as the
            // base one does, the entry stays in Keys.
            this.Keys.Add(key, propertyBag);
            return this.AddView(key, propertyBag);
        }

        /// <summary>
        /// Add a view and runs through the presenter lifecycle
        /// </summary>
        /// <param name="key">the key for the presenter</param>
        /// <param name="propertyBag">the properties for the presenter</param>
        /// <returns></returns>
        public virtual IContainerItem AddView(string key, Dictionary<string, object> propertyBag)
        {
            //NOTE: this should be overriden by individual implementations
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Removes the view
        /// </summary>
        /// <param name="key">the key for the presenter</param>
        /// <param name="propertyBag">the properties for the presenter</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propertyBag")]
        public void RemoveView(string key, Dictionary<string, object> propertyBag)
        {
            // Removing a key that is absent does nothing, but a null key throws. The bag argument
            // is ignored.
            this.Presenters.Remove(key);
            this.Keys.Remove(key);
        }

        /// <summary>
        /// Clears the View.
        /// </summary>
        public void ClearViews()
        {
            // New dictionaries replace the old ones rather than clearing them.
            this.presenters = new Dictionary<string, PresenterBase>();
            this.keys = new Dictionary<string, Dictionary<string, object>>();
        }


        private event EventHandler<PresenterAddedEventArgs> presenterAdded;
        public event EventHandler<PresenterAddedEventArgs> PresenterAdded
        {
            // Subscriptions are changed under a lock on this instance, so concurrent adds and
            // removes are serialized.
            add { lock (this) { this.presenterAdded += value; } }
            remove { lock (this) { this.presenterAdded -= value; } }
        }

        /// <summary>
        /// Raises the PresenterAdded event
        /// </summary>
        /// <param name="presenter">the Presenter added</param>
        /// <param name="isFirstCall">boolean indecating if the presenter should run through it's init & load phases</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected void RaisePresenterAdded(PresenterBase presenter, bool isFirstCall)
        {
            // With no subscribers nothing is raised and no event args are built.
            if (this.presenterAdded != null)
            {
                PresenterAddedEventArgs e = new PresenterAddedEventArgs(presenter, isFirstCall);
                presenterAdded(this, e);
            }
        }
        
        /// <summary>
        /// The container never sets this itself, so it stays null until a test assigns it.
        /// </summary>
        private PresenterBase containerPresenter;
        /// <summary>
        /// Returns and Sets the presenter owning the container.
        /// </summary>
        public PresenterBase ContainerPresenter
        {
            get { return this.containerPresenter; }
            set { this.containerPresenter = value; }
        }

        /// <summary>
        /// Returns true if the container is valid
        /// </summary>
        public bool IsValid
        {
            // Always true, whatever views are present.
            get { return true; }
        }

        private bool isReadOnly;
        /// <summary>
        /// Returns true if the container is ReadOnly
        /// </summary>
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
            set { this.isReadOnly = value; }
        }

    }
}
