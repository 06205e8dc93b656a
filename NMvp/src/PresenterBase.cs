namespace NMvp
{
    /// <summary>
    /// Base class of every presenter. A presenter takes its view contract in its constructor.
    /// </summary>
    public abstract class PresenterBase
    {
        /// <summary>
        /// Stays null until SetHostPresenter is called. HostPresenter's constructor sets it for
        /// enlisted presenters, and generated AddView sets it from the container presenter.
        /// </summary>
        private HostPresenter hostPresenter;
        /// <summary>
        /// Gets the host presenter holding this presenter.
        /// </summary>
        public HostPresenter HostPresenter
        {
            get { return hostPresenter; }
        }

        /// <summary>
        /// Sets the host presenter holding this presenter.
        /// </summary>
        /// <param name="hostPresenter">The host presenter.</param>
        public void SetHostPresenter(HostPresenter hostPresenter)
        {
            // Null is accepted, and the last call wins.
            this.hostPresenter = hostPresenter;
        }

        /// <summary>
        /// Initializes the presenter.
        /// </summary>
        /// <param name="isFirstCall">true on the first call.</param>
        public virtual void Init(bool isFirstCall)
        {
        }

        /// <summary>
        /// Loads the presenter.
        /// </summary>
        /// <param name="isFirstCall">true on the first call.</param>
        public virtual void Load(bool isFirstCall)
        {
        }
    }
}
