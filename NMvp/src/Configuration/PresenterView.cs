using System;
using System.Xml.Serialization;

namespace NMvp.Configuration
{
    /// <summary>
    /// A triad of the configuration: the presenter, the contract of its view and the view.
    /// </summary>
    [Serializable]
    public class PresenterView
    {
        /// <summary>
        /// All three values are type names passed to Type.GetType, so types outside the calling
        /// assembly need assembly-qualified names.
        /// </summary>
        private string presenter;
        /// <summary>
        /// Gets or sets the type name of the presenter.
        /// </summary>
        [XmlAttribute("presenter")]
        public string Presenter
        {
            get { return presenter; }
            set { presenter = value; }
        }

        private string contract;
        /// <summary>
        /// Gets or sets the type name of the view contract.
        /// </summary>
        [XmlAttribute("contract")]
        public string Contract
        {
            get { return contract; }
            set { contract = value; }
        }

        /// <summary>
        /// This is null when the attribute is absent from the file.
        /// </summary>
        private string view;
        /// <summary>
        /// Gets or sets the type name of the view (empty when the view is pre-instantiated).
        /// </summary>
        [XmlAttribute("view")]
        public string View
        {
            get { return view; }
            set { view = value; }
        }
    }
}
