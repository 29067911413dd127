/*
 * Exercises the IoC container both directly and through the static ServiceLocator: transient,
 * singleton, constant and factory-method bindings, named bindings, and constructor arguments
 * passed by parameter name. The first test installs the container in the locator before resolving
 * through it. The second shows that two unnamed bindings for one interface make an unnamed resolve
 * fail, and that a null container makes the locator throw NullReferenceException.
 */
using System;
using Elnobex.Mobile.IocContainer.IoC;
using Xunit;

namespace Elnobex.Tests.Base
{
    public class IocContainerTests
    {
        public interface IGreeter { string Greet(); }

        public class Greeter : IGreeter
        {
            private readonly string _name;
            public Greeter() : this("world") { }
            public Greeter(string name) { _name = name; }
            public string Greet() => "hello " + _name;
        }

        public class Loud : IGreeter { public string Greet() => "HELLO"; }

        [Fact]
        public void BindsResolvesAndRebinds()
        {
            var container = new Container();
            ServiceLocator.SetContainer(container);

            container.BindTo<IGreeter, Greeter>();
            // A plain BindTo builds a new instance on each resolve.
            Assert.NotSame(ServiceLocator.Resolve<IGreeter>(), ServiceLocator.Resolve<IGreeter>());
            // The name/value pair selects the Greeter(string name) constructor, giving "hello Ann"
            // instead of the parameterless "hello world".
            Assert.Equal("hello Ann", ServiceLocator.Resolve<IGreeter>("name", "Ann").Greet());

            // The transient binding is removed first, so the singleton is the only unnamed
            // candidate left.
            container.RemoveBinding<IGreeter>();
            container.BindToSingleton<IGreeter, Loud>();
            Assert.Same(ServiceLocator.Resolve<IGreeter>(), ServiceLocator.Resolve<IGreeter>());

            container.BindToConstant<IGreeter>("constant", new Greeter("Bo"));
            container.BindTo<IGreeter>("method", () => new Greeter("Cy"));
            Assert.Equal("hello Bo", container.Resolve<IGreeter>("constant").Greet());
            Assert.Equal("hello Cy", container.Resolve(typeof(IGreeter), "method") is IGreeter g ? g.Greet() : null);

            var calls = 0;
            // A singleton bound to a factory method runs it once, so calls stays at 1 after two
            // resolves.
            container.BindToSingleton<Func<int>>(() => { calls++; return () => calls; });
            container.Resolve<Func<int>>();
            container.Resolve<Func<int>>();
            Assert.Equal(1, calls);
        }

        [Fact]
        public void UnnamedResolveFailsWithTwoCandidatesAndWithoutContainer()
        {
            var container = new Container();
            container.BindTo<IGreeter, Greeter>();
            container.BindTo<IGreeter, Loud>();
            Assert.ThrowsAny<Exception>(() => container.Resolve<IGreeter>());

            ServiceLocator.SetContainer(null);
            Assert.Throws<NullReferenceException>(() => ServiceLocator.Resolve<IGreeter>());
        }
    }
}
