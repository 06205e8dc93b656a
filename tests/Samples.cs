/*
 * Holds the test fixtures: view contracts and their views, presenters whose constructors take
 * their contract (one also takes the security context), a security context stub, container and
 * item contracts, and the two-triad XML sample. WriteConfig puts any XML into a new temporary file
 * and returns its path, which the tests hand to Config or Resolver.
 */
using System;
using System.IO;
using NMvp;

namespace NMvp.Tests
{
    public interface IOrderView : IContract
    {
        string Title { get; set; }
        event EventHandler Saved;
    }

    public class OrderEventArgs : EventArgs
    {
        public int Number { get; set; }
    }

    /// <summary>
    /// The mock of this contract must implement Title and Saved from IOrderView plus the generic
    /// Numbered event.
    /// </summary>
    public interface IOrderDetailView : IOrderView
    {
        event EventHandler<OrderEventArgs> Numbered;
    }

    public interface ICustomerView : IContract
    {
    }

    public class OrderView : IOrderView
    {
        public string Title { get; set; }
        public event EventHandler Saved;
        /// <summary>
        /// IsValid is true only while no handler is attached to Saved.
        /// </summary>
        public bool IsValid { get { return Saved == null; } }
        public bool IsReadOnly { get; set; }
    }

    public class CustomerView : ICustomerView
    {
        public bool IsValid { get { return true; } }
        public bool IsReadOnly { get; set; }
    }

    /// <summary>
    /// The resolver must fill both constructor parameters: the view for the contract and the
    /// security context.
    /// </summary>
    public class OrderPresenter : PresenterBase
    {
        public OrderPresenter(IOrderView view, ISecurityContext context)
        {
            View = view;
            Context = context;
        }

        public IOrderView View { get; private set; }
        public ISecurityContext Context { get; private set; }
    }

    public class CustomerPresenter : PresenterBase
    {
        public CustomerPresenter(ICustomerView view)
        {
            View = view;
        }

        public ICustomerView View { get; private set; }
    }

    /// <summary>
    /// The stub grants nothing: it has no roles and no grants, and IsInRole and HasGrant return
    /// false for every name.
    /// </summary>
    public class SecurityContext : ISecurityContext
    {
        public bool IsInRole(string roleName) { return false; }
        public string[] GetUserRoles() { return new string[0]; }
        public string[] GetUserGrants() { return new string[0]; }
        public bool HasGrant(string grantName) { return false; }
        public string Username { get; set; }
    }

    /// <summary>
    /// Contract of the items that the IOrderLines container mock creates; Amount lets the presenter
    /// show whether Init ran.
    /// </summary>
    public interface IOrderLineView : IContainerItem
    {
        decimal Amount { get; set; }
    }

    public interface IOrderLines : IContainer
    {
    }

    /// <summary>
    /// Kept internal so that MockFactory fails on it.
    /// </summary>
    internal interface IHiddenView : IContract
    {
    }

    public class OrderLinePresenter : PresenterBase
    {
        public OrderLinePresenter(IOrderLineView view)
        {
            View = view;
        }

        public IOrderLineView View { get; private set; }
        public bool Loaded { get; private set; }

        /// <summary>
        /// Sets Amount to 1 so that Load can tell whether Init ran before it.
        /// </summary>
        public override void Init(bool isFirstCall)
        {
            View.Amount = 1;
        }

        public override void Load(bool isFirstCall)
        {
            // For example, Init followed by Load(true) gives true, while Load(false) gives false.
            Loaded = isFirstCall && View.Amount == 1;
        }
    }

    public static class Samples
    {
        /// <summary>
        /// The first triad names the view type to build. The second omits view, so a CustomerView
        /// must come in the ContractViewCollection. The root sets two flags, and every other flag
        /// keeps its default.
        /// </summary>
        public const string TwoTriads =
            "<configuration presentersMustOverrideInit=\"true\" onlyProcessCurrentCathegory=\"true\"><Triads>" +
            "<Triad presenter=\"NMvp.Tests.OrderPresenter, NMvp.Tests\" contract=\"NMvp.Tests.IOrderView, NMvp.Tests\" view=\"NMvp.Tests.OrderView, NMvp.Tests\" />" +
            "<Triad presenter=\"NMvp.Tests.CustomerPresenter, NMvp.Tests\" contract=\"NMvp.Tests.ICustomerView, NMvp.Tests\" />" +
            "</Triads></configuration>";

        public static string WriteConfig(string xml)
        {
            // GetTempFileName creates a new empty file with a unique name, so each call returns a
            // separate path.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }
    }
}
