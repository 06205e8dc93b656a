using System;

namespace NMvp
{
    /// <summary>
    /// Editing modes that describe what actions are supported on a container.
    /// </summary>
    public enum EditModes
    {
        /// <summary>
        /// All operations return a NotSupportedException.  Used for read-only collections.
        /// </summary>
        None,
        /// <summary>
        /// The New operation is supported, but not Remove or Update
        /// </summary>
        Insert,
        /// <summary>
        /// The Remove and Update operations are supported, but not Insert
        /// </summary>
        Update
    }
}
