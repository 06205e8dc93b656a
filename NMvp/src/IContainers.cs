using System;
using System.Collections.Generic;
using NMvp.Core;
using System.Diagnostics.CodeAnalysis;

namespace NMvp
{
    /// <summary>
    /// Represents a container of <see cref="PresenterBase"/>s.
    /// </summary>
    public interface IContainer : IContract
    {
        /// <summary>
        /// Gets the presenters within the view.
        /// </summary>
        /// <value>The presenters within the view.</value>
        Dictionary<string, PresenterBase> Presenters
        {
            // There is only a getter: callers change the entries of the returned dictionary but
            // cannot replace the dictionary itself.
            get;
        }

        /// <summary>
        /// Gets the keys of the various objects within the view.
        /// </summary>
        /// <value>The keys of the various objects within the view.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Dictionary<string, Dictionary<string, object>> Keys
        {
            // There is only a getter, like Presenters, so the nested dictionaries are filled in
            // place.
            get;
        }

        /// <summary>
        /// Adds the view.
        /// </summary>
        /// <param name="propertyBag">The property bag.</param>
        IContainerItem AddView(Dictionary<string, object> propertyBag);

        /// <summary>
        /// Adds the view.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="propertyBag">The property bag.</param>
        IContainerItem AddView(string key, Dictionary<string, object> propertyBag);

        /// <summary>
        /// Removes the view.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="propertyBag">The property bag.</param>
        void RemoveView(string key, Dictionary<string, object> propertyBag);

        /// <summary>
        /// Clears the views.
        /// </summary>
        void ClearViews();

        /// <summary>
        /// Occurs when a presenter is added.
        /// </summary>
        event EventHandler<PresenterAddedEventArgs> PresenterAdded;

        /// <summary>
        /// Gets or sets the container <see cref="PresenterBase"/>.
        /// </summary>
        /// <value>The container <see cref="PresenterBase"/>.</value>
        PresenterBase ContainerPresenter
        {
            // Settable, so the container presenter can be assigned after the container has been
            // created.
            get;
            set;
        }
    }

    /// <summary>
    /// Interface for a Contract View that represents data bound to a specific instance of a key (e.g. a grid row)
    /// </summary>
    public interface IContainerItem : IContract
    {
        /// <summary>
        /// A key representing the instance of the view
        /// </summary>
        object InstanceKey
        {
            // Typed as object, so any kind of key can identify the instance, such as a value taken
            // from a grid row.
            get;
            set;
        }

        /// <summary>
        /// Returns whether or not the data the view represents has been removed
        /// </summary>
        bool IsRemoved
        {
            // Settable, so the removed state is set on the item from outside instead of being
            // worked out by it.
            get;
            set;
        }
    }

    /// <summary>
    /// Represents a contract for a view
    /// </summary>
    public interface IContract
    {
        /// <summary>
        /// Returns whether or not the view is valid.
        /// </summary>
        bool IsValid
        {
            // Read-only, so implementers work out validity themselves and callers cannot force it.
            get;
        }

        /// <summary>
        /// Returns whether or not the view is read-only.
        /// </summary>
        bool IsReadOnly
        {
            // Unlike IsValid, this can be switched by callers at any time.
            get;
            set;
        }
    }



    /// <summary>
    /// Host that holds the host presenter in this application
    /// </summary>
    public interface IHost
    {
        /// <summary>
        /// Gets or sets the current cathegory (view) to be processed.
        /// </summary>
        string CurrentCathegory { get; set; }

        /// <summary>
        /// Occurs when you switch views
        /// </summary>
        event EventHandler OnCathegoryChanged;

        /// <summary>
        /// Determines if the host itself is valid
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// This shared key represents the current instance of the view collection APP-WIDE.
        /// This provides us with a handy and easy "current key", that can be used to assign "instanceIds" to your contained containers and views.
        /// </summary>
        object InstanceKey { get; set; }

        /// <summary>
        /// Gets or sets the instance id of the host.
        /// </summary>
        long InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the edit mode of the application.
        /// </summary>
        EditModes EditMode { get; set; }

        /// <summary>
        /// Gets or sets whether or not the system is in readOnly mode.
        /// </summary>
        bool IsReadOnly { get; set; }
    }
}
