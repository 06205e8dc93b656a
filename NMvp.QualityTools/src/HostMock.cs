namespace NMvp.QualityTools
{
    /// <summary>
    /// A helper class for implementing Mock Hosts
    /// </summary>
    internal class HostMock : Host
    {
        /// <summary>
        /// Creates a new host mock.
        /// </summary>
        internal HostMock()
        {

        }

        /// <summary>
        /// Starts true, so a new mock counts as valid until a test sets it false.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Override of the IsValid property
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return this.isValid;
            }
            set
            {
                this.isValid = value;
            }
        }

    }
}
