/*
 * Checks that Resolver.Get builds one presenter per configured triad, passes each its view and the
 * security context, and links every presenter to one HostPresenter. It also checks that an unknown
 * presenter type name fails, and that the host mock raises OnCathegoryChanged only when the
 * cathegory really changes.
 */
using System;
using System.Linq;
using NMvp.QualityTools;
using Xunit;

namespace NMvp.Tests
{
    public class ResolverTests
    {
        [Fact]
        public void HostPresenterHoldsPresentersWithTheirViews()
        {
            IHost host = MockFactory.CreateHostMock();
            SecurityContext context = new SecurityContext();
            CustomerView customerView = new CustomerView();
            // CustomerView is handed over ready-made because its triad has no view attribute;
            // OrderView is built from its type name.
            ContractViewCollection views = new ContractViewCollection { customerView };

            HostPresenter hostPresenter = Resolver.Get(context, host, views, Samples.WriteConfig(Samples.TwoTriads)).GetHostPresenter();

            Assert.Same(host, hostPresenter.Host);
            Assert.Equal(2, hostPresenter.Presenters.Length);
            OrderPresenter order = hostPresenter.Presenters.OfType<OrderPresenter>().Single();
            CustomerPresenter customer = hostPresenter.Presenters.OfType<CustomerPresenter>().Single();
            // The order view is expected to be a new OrderView made from the triad, not one of the
            // passed views.
            Assert.IsType<OrderView>(order.View);
            // OrderPresenter's constructor takes ISecurityContext as its second parameter, and the
            // resolver must pass the given context there.
            Assert.Same(context, order.Context);
            Assert.Same(customerView, customer.View);
            Assert.All(hostPresenter.Presenters, p => Assert.Same(hostPresenter, p.HostPresenter));
        }

        [Fact]
        public void UnknownPresenterTypeThrows()
        {
            // Only the presenter name is altered, so the contract and view still resolve.
            string path = Samples.WriteConfig(Samples.TwoTriads.Replace("NMvp.Tests.OrderPresenter", "NMvp.Tests.Missing"));

            // This overload takes no view collection, and the unknown presenter is expected to
            // surface as ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => Resolver.Get(new SecurityContext(), MockFactory.CreateHostMock(), path));
        }

        [Fact]
        public void HostRaisesCathegoryChangedOnlyOnSwitch()
        {
            IHost host = MockFactory.CreateHostMock();
            int changes = 0;
            host.OnCathegoryChanged += (sender, e) => changes++;

            host.CurrentCathegory = "Orders";
            // An equal value must not raise the event again, so the count stays at 1.
            host.CurrentCathegory = "Orders";
            Assert.Equal(1, changes);
            host.CurrentCathegory = "Customers";
            Assert.Equal(2, changes);
        }
    }
}
