namespace NMvp
{
    /// <summary>
    /// Represents some form of the security context for the current application and a user.
    /// </summary>
    public interface ISecurityContext
    {
        /// <summary>
        /// Determines if a user is in a certain role (such as Manager or Administrator)
        /// </summary>
        /// <param name="roleName">Name of the role to check for</param>
        /// <returns>
        /// true if the user is in a certain role; otherwise, false.
        /// </returns>
        bool IsInRole(string roleName);

        /// <summary>
        /// Gets the user's roles (such as manager, Administrator, salesperson, etc.)
        /// </summary>
        /// <returns>
        /// An array of strings that represents the name of the current authenticated user's roles. 
        /// An empty array is returned if the user is not authenticated.
        /// </returns>
        string[] GetUserRoles();

        /// <summary>
        /// Gets the grants that the user has
        /// </summary>
        /// <returns>
        /// An array of strings that represents the name of the current authenticated user's grants. 
        /// An empty array is returned if the user is not authenticated.
        /// </returns>
        string[] GetUserGrants();

        /// <summary>
        /// Checks to see if a user has a certain grant such as "Send Invoice", "etc."
        /// </summary>
        /// <param name="grantName">Grant Name</param>
        /// <returns>
        /// True if the user has the grant, otherwise, false. 
        /// </returns>
        bool HasGrant(string grantName);

        /// <summary>
        /// Gets or sets the username that is associated with this security context
        /// </summary>
        string Username { get; set; }
    }
}
