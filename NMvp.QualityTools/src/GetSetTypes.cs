using System;

namespace NMvp.QualityTools
{
    /// <summary>
    /// An Enum of Get Set Types.
    /// </summary>
    public enum GetSetTypes {
        /// <summary>
        /// A Get Only Property.
        /// </summary>
        ReadOnly,
        /// <summary>
        /// A Set Only Property.
        /// </summary>
        WriteOnly,
        /// <summary>
        /// A Get Set Property.
        /// </summary>
        ReadWrite };
}
