using System;
using System.Collections.ObjectModel;

namespace NMvp
{
    /// <summary>
    /// A list of pre-instantiated views handed to the container.
    /// </summary>
    public class ContractViewCollection : Collection<IContract>
    {
        /// <summary>
        /// Determines whether a view of the collection implements the contract.
        /// </summary>
        /// <param name="contract">The contract type.</param>
        public bool ContainsContract(Type contract)
        {
            // Uses the same lookup as GetView, so a contract counts as contained exactly when
            // GetView finds a view.
            return GetView(contract) != null;
        }

        /// <summary>
        /// Gets the view that implements the contract, or null.
        /// </summary>
        /// <param name="contract">The contract type.</param>
        public IContract GetView(Type contract)
        {
            foreach (IContract view in this)
            {
                // Null entries never match. The first match in insertion order wins, and one view
                // can satisfy several contracts.
                if (contract.IsInstanceOfType(view))
                {
                    return view;
                }
            }
            return null;
        }
    }
}
