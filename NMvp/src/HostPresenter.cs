namespace NMvp
{
    /// <summary>
    /// The presenter of the host: holds every presenter of the configuration.
    /// </summary>
    public class HostPresenter
    {
        /// <summary>
        /// Creates the host presenter and sets it as the host presenter of each enlisted presenter.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="enlistedPresenters">The presenters of the configuration.</param>
        public HostPresenter(IHost host, PresenterBase[] enlistedPresenters)
        {
            // The array is stored as given, so Presenters returns the same array the caller
            // passed. A null array throws in the loop.
            this.host = host;
            this.presenters = enlistedPresenters;
            foreach (PresenterBase presenter in enlistedPresenters)
            {
                // This overwrites any host presenter a presenter already had.
                presenter.SetHostPresenter(this);
            }
        }

        private IHost host;
        /// <summary>
        /// Gets the host.
        /// </summary>
        public IHost Host
        {
            get { return host; }
        }

        private PresenterBase[] presenters;
        /// <summary>
        /// Gets the presenters held.
        /// </summary>
        public PresenterBase[] Presenters
        {
            get { return presenters; }
        }
    }
}
