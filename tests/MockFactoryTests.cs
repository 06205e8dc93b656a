/*
 * Exercises MockFactory. View mocks built from a contract interface take property defaults from a
 * dictionary and raise events by name through EventRaiser. Container mocks create one presenter
 * per added item, track it with its bag under a generated key, and drop it again. A contract the
 * factory cannot use makes it throw, and a ContainerMock subclass raises PresenterAdded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NMvp.Core;
using NMvp.QualityTools;
using Xunit;

namespace NMvp.Tests
{
    public class MockFactoryTests
    {
        [Fact]
        public void ViewMockTakesDefaultsAndRaisesEvents()
        {
            // The dictionary key matches the property name, so Title starts as "Orders".
            IOrderView view = MockFactory.CreateViewMock<IOrderView>(new Dictionary<string, object> { { "Title", "Orders" } });
            int saved = 0;
            view.Saved += (sender, e) => saved++;

            ((EventRaiser)view).RaiseEvent("Saved", EventArgs.Empty);
            ((EventRaiser)view).RaiseEvent("Deleted", EventArgs.Empty);

            // Raising "Deleted", an event IOrderView does not declare, must not throw, and the
            // counter counts only the one Saved raise.
            Assert.Equal("Orders", view.Title);
            // IsValid has no dictionary entry, yet the mock is expected to report true.
            Assert.True(view.IsValid);
            Assert.Equal(1, saved);

            // IOrderDetailView inherits Saved from IOrderView, so the mock must implement
            // inherited members as well as the generic Numbered event.
            IOrderDetailView detail = MockFactory.CreateViewMock<IOrderDetailView>();
            int number = 0;
            detail.Saved += (sender, e) => saved++;
            detail.Numbered += (sender, e) => number = e.Number;
            ((EventRaiser)detail).RaiseEvent("Saved", EventArgs.Empty);
            ((EventRaiser)detail).RaiseEvent("Numbered", new OrderEventArgs { Number = 7 });
            // The detail mock's handler shares the same counter, which moves from 1 to 2.
            Assert.Equal(2, saved);
            Assert.Equal(7, number);
        }

        [Fact]
        public void ContainerMockRunsItemPresenters()
        {
            // A real host presenter is built from the two-triad sample so that the item presenter
            // can be linked to it.
            HostPresenter hostPresenter = Resolver.Get(new SecurityContext(), MockFactory.CreateHostMock(),
                new ContractViewCollection { new CustomerView() }, Samples.WriteConfig(Samples.TwoTriads)).GetHostPresenter();
            IOrderLines lines = MockFactory.CreateContainerMock<IOrderLines, OrderLinePresenter>();
            // The item presenter is expected to inherit the host presenter of this container
            // presenter.
            lines.ContainerPresenter = hostPresenter.Presenters[0];
            Dictionary<string, object> bag = new Dictionary<string, object>();

            IContainerItem item = lines.AddView(bag);

            // One AddView gives exactly one generated key, which maps to the bag that was passed
            // in.
            string key = lines.Keys.Keys.Single();
            Assert.Same(bag, lines.Keys[key]);
            OrderLinePresenter presenter = Assert.IsType<OrderLinePresenter>(lines.Presenters[key]);
            Assert.Same(item, presenter.View);
            Assert.Same(hostPresenter, presenter.HostPresenter);
            // Loaded is true only if Init ran before Load(true): Init sets Amount to 1 and Load
            // checks it.
            Assert.True(presenter.Loaded);

            // Removal takes both the key and the bag and must empty both Presenters and Keys.
            lines.RemoveView(key, bag);
            Assert.Empty(lines.Presenters);
            Assert.Empty(lines.Keys);
            lines.AddView(bag);
            // ClearViews must leave both maps empty, as a single removal does.
            lines.ClearViews();
            Assert.Empty(lines.Presenters);
            Assert.Empty(lines.Keys);
        }

        [Fact]
        public void UnusableContractThrowsCompilerError()
        {
            // IHiddenView is internal, unlike the other contracts, and the factory is expected to
            // fail with an InvalidOperationException whose message names it.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => MockFactory.CreateViewMock<IHiddenView>());

            Assert.Contains("IHiddenView", e.Message);
        }

        /// <summary>
        /// A subclass is used so that the test can call RaisePresenterAdded directly.
        /// </summary>
        private class OrderLinesMock : ContainerMock
        {
            public void Add(PresenterBase presenter)
            {
                RaisePresenterAdded(presenter, true);
            }
        }

        [Fact]
        public void ContainerMockRaisesPresenterAdded()
        {
            OrderLinesMock lines = new OrderLinesMock();
            PresenterAddedEventArgs added = null;
            lines.PresenterAdded += (sender, e) => added = e;
            // A null view is enough here, since only the event data is checked.
            OrderLinePresenter presenter = new OrderLinePresenter(null);

            lines.Add(presenter);

            Assert.Same(presenter, added.Presenter);
            Assert.True(added.IsFirstCall);
        }
    }
}
