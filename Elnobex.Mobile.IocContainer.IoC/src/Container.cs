using System;
using System.Collections.Generic;
using Ninject;
using Ninject.Parameters;

namespace Elnobex.Mobile.IocContainer.IoC
{
	/// <summary>
	/// This is an implementation of the container interface - it simply wraps up a Ninject container
	/// That way we can swap things out over time.
	/// </summary>
	public class Container : IContainer
	{
		/// <summary>
		/// Created once per Container, so each Container keeps its own separate set of
		/// registrations.
		/// </summary>
		private readonly IKernel _kernel;

		public Container()
		{
			_kernel = new StandardKernel();
		}

		/// <summary>
		/// Retrieves an instance of type from the container
		/// </summary>
		public object Resolve(Type type)
		{
			return _kernel.Get(type);
		}

		/// <summary>
		/// Retrieves a named instance of type from the container
		/// </summary>
		public object Resolve(Type type, string name)
		{
			return _kernel.Get(type, name);
		}

		public object Resolve(Type type, string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			// Constructor arguments are matched by parameter name on the constructor Ninject
			// selects, so a name that matches no parameter is not used for that constructor.
			var constructorArgs = GetConstructorArgs(arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
			return _kernel.Get(type, constructorArgs);
		}
		
		public object Resolve(Type type, string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			var constructorArgs = GetConstructorArgs(arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
			// The name restricts which named binding is chosen, while the arguments override
			// constructor parameters of that binding.
			return _kernel.Get(type, name, constructorArgs);
		}

		public object Resolve(Type type, string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return Resolve(type, arg1Name, arg1Value, arg2Name, arg2Value, null, null);
		}

		public object Resolve(Type type, string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return Resolve(type, name, arg1Name, arg1Value, arg2Name, arg2Value, null, null);
		}

		public object Resolve(Type type, string arg1Name, object arg1Value)
		{
			return Resolve(type, arg1Name, arg1Value, null, null, null, null);
		}

		public object Resolve(Type type, string name, string arg1Name, object arg1Value)
		{
			return Resolve(type, name, arg1Name, arg1Value, null, null, null, null);
		}

		/// <summary>
		/// Returns an instance of type.
		/// This is constructed from the type specified.
		/// </summary>
		public T Resolve<T>()
		{
			return _kernel.Get<T>();
		}

		/// <summary>
		/// Returns the same instance for a given name, type combination,
		/// in the case of a singleton scoped type.
		/// </summary>
		public T Resolve<T>(string name)
		{
			return _kernel.Get<T>(name);
		}

		public T Resolve<T>(string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			var constructorArgs = GetConstructorArgs(arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
			// Arguments passed here also apply to a singleton binding, but only on the resolve
			// that first creates the instance. Later resolves return the stored object, whatever
			// arguments they pass.
			return _kernel.Get<T>(constructorArgs);
		}

		public T Resolve<T>(string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			var constructorArgs = GetConstructorArgs(arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
			return _kernel.Get<T>(name, constructorArgs);
		}

		public T Resolve<T>(string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return Resolve<T>(arg1Name, arg1Value, arg2Name, arg2Value, null, null);
		}

		public T Resolve<T>(string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return Resolve<T>(name, arg1Name, arg1Value, arg2Name, arg2Value, null, null);
		}

		public T Resolve<T>(string arg1Name, object arg1Value)
		{
			return Resolve<T>(arg1Name, arg1Value, null, null, null, null);
		}

		public T Resolve<T>(string name, string arg1Name, object arg1Value)
		{
			return Resolve<T>(name, arg1Name, arg1Value, null, null, null, null);
		}

		/// <summary>
		/// Builds the Ninject parameter list from up to three name/value pairs. A pair is skipped
		/// when its name is null, so the shorter overloads pass null names for unused slots. For
		/// example, ("id", 5, null, null, null, null) yields a single ConstructorArgument. A null
		/// value with a non-null name is still added and is supplied to the constructor as null.
		/// </summary>
		private IParameter[] GetConstructorArgs(
			string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			var args = new List<IParameter>();
			// Each name is checked on its own, so a later pair is still added when an earlier name
			// is null.
			if (arg1Name != null)
			{
				args.Add(new ConstructorArgument(arg1Name, arg1Value));
			}
			if (arg2Name != null)
			{
				args.Add(new ConstructorArgument(arg2Name, arg2Value));
			}
			if (arg3Name != null)
			{
				args.Add(new ConstructorArgument(arg3Name, arg3Value));
			}
			// When all three names are null the array is empty and resolution proceeds as a plain
			// Get with no overrides.
			return args.ToArray();
		}

		/// <summary>
		/// This should be used for binding constant values in the container.
		/// Constant values are still singletons.  When you resolve the type,
		/// you get back the configured instance.
		/// </summary>
		public void BindToConstant<T>(T obj)
		{
			// Every call adds another binding instead of replacing one, so binding the same T
			// twice without a name leaves two candidates, and an unnamed resolve of T then fails
			// in Ninject.
			_kernel.Bind<T>().ToConstant(obj);
		}

		/// <summary>
		/// Binds a named constant.
		/// </summary>
		public void BindToConstant<T>(string name, T obj)
		{
			// The name is attached after the binding is created, so resolving T without a name can
			// still match this binding.
			_kernel.Bind<T>().ToConstant(obj).Named(name);
		}

		/// <summary>
		/// Binds a singleton instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// store a singleton instance.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		/// <example>[TForm = MyForm][TClass = MyForm]</example>
		public void BindToSingleton<TInterface, TClass>() where TClass : TInterface
		{
			// The singleton is created lazily on the first resolve and then held by the kernel for
			// its lifetime.
			_kernel
				.Bind<TInterface>()
				.To<TClass>()
				.InSingletonScope();
		}

		/// <summary>
		/// Binds a singleton instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// store a singleton instance.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		/// <example>[Name = "myNamedForm"][TForm = MyForm][TClass = MyForm]</example>
		public void BindToSingleton<TInterface, TClass>(string name) where TClass : TInterface
		{
			_kernel
				.Bind<TInterface>()
				.To<TClass>()
				.InSingletonScope()
				.Named(name);
		}

		/// <summary>
		/// Binds a singleton instance to a type.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		public void BindToSingleton<TInterface>(Func<TInterface> method)
		{
			// The delegate runs once, on the first resolve. Its result is cached from then on.
			_kernel.Bind<TInterface>().ToMethod(ctx => method()).InSingletonScope();
		}

		/// <summary>
		/// Binds a named singleton instance to a type.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		public void BindToSingleton<TInterface>(string name, Func<TInterface> method)
		{
			_kernel.Bind<TInterface>().ToMethod(ctx => method()).InSingletonScope().Named(name);
		}

		/// <summary>
		/// Binds a per resolution instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// return a unique instance on every resolve call.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		/// <example>[TForm = MyForm][TClass = MyForm]</example>
		public void BindTo<TInterface, TClass>() where TClass : TInterface
		{
			_kernel.Bind<TInterface>().To<TClass>();
		}

		/// <summary>
		/// Binds a per resolution instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// return a unique instance on every resolve call.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		/// <example>[Name = "myNamedForm"][TForm = MyForm][TClass = MyForm]</example>
		public void BindTo<TInterface, TClass>(string name) where TClass : TInterface
		{
			_kernel.Bind<TInterface>().To<TClass>().Named(name);
		}

		/// <summary>
		/// Binds a method to a type, wrapping the method in a delegate for resolution.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		public void BindTo<TInterface>(Func<TInterface> method)
		{
			// The delegate is invoked on every resolve, and the Ninject context is ignored.
			_kernel.Bind<TInterface>().ToMethod(ctx => method());
		}

		/// <summary>
		/// Binds a named method to a type, wrapping the method in a delegate for resolution.
		///
		/// Any lifetime scope operations on the kernel (i.e. kernel.BeginLifeTimeScopeBlock()) will not release bindings
		/// defined by this method.
		/// </summary>
		public void BindTo<TInterface>(string name, Func<TInterface> method)
		{
			_kernel.Bind<TInterface>().ToMethod(ctx => method()).Named(name);
		}

		/// <summary>
		/// This allows you to remove a previous registered type from
		/// the container.
		/// </summary>
		public void RemoveBinding<T>()
		{
			// Removes every binding for T, named and unnamed alike. Instances already resolved are
			// not affected.
			foreach (var binding in _kernel.GetBindings(typeof(T)))
			{
				_kernel.RemoveBinding(binding);
			}
		}
	}
}
