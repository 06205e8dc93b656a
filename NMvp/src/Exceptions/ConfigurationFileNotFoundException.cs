using System;

namespace NMvp.Exceptions
{
    /// <summary>
    /// Thrown when the NMvp configuration file cannot be found.
    /// </summary>
    [Serializable]
    public class ConfigurationFileNotFoundException : Exception
    {
        /// <summary>
        /// Creates the exception with its default message.
        /// </summary>
        public ConfigurationFileNotFoundException()
            : base("The NMvp configuration file was not found.")
        {
        }
    }
}
