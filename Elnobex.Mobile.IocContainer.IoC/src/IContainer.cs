using System;

namespace Elnobex.Mobile.IocContainer.IoC
{
	/// <summary>
	/// The abstraction that the rest of the app and ServiceLocator depend on. Implementations
	/// decide how bindings and resolution behave; Container backs it with Ninject.
	/// </summary>
	public interface IContainer
	{
		/// <summary>
		/// Returns an instance of type T.
		/// This is constructed from the type specified.
		/// </summary>
		T Resolve<T>();
		
		/// <summary>
		/// Returns the same instance for a given name, type combination,
		/// in the case of a singleton scoped type.
		/// </summary>
		T Resolve<T>(string name);

		/// <summary>
		/// Returns an instance of type.
		/// This is constructed from the type specified.
		/// </summary>
		object Resolve(Type type);
		
		/// <summary>
		/// Returns the same instance for a given name, type combination,
		/// in the case of a singleton scoped type.
		/// </summary>
		object Resolve(Type type, string name);

	    #region 3, 2 and 1 Ctor arg variants

		/// <summary>
		/// Each argN pair gives a constructor parameter name and the value to supply. A null name
		/// means that slot is unused.
		/// </summary>
		object Resolve(Type type, string arg1Name, object arg1Value,
					   string arg2Name, object arg2Value,
					   string arg3Name, object arg3Value);

		/// <summary>
		/// Overloads that take a name first select a named registration and then apply the
		/// constructor arguments to it.
		/// </summary>
		object Resolve(Type type, string name, string arg1Name, object arg1Value,
					   string arg2Name, object arg2Value,
					   string arg3Name, object arg3Value);

	    /// <summary>
	    /// The two- and one-argument variants behave like the three-argument form with the trailing
	    /// pairs left empty.
	    /// </summary>
	    object Resolve(Type type, string arg1Name, object arg1Value, string arg2Name, object arg2Value);

	    object Resolve(Type type, string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value);

	    object Resolve(Type type, string arg1Name, object arg1Value);

	    object Resolve(Type type, string name, string arg1Name, object arg1Value);

	    /// <summary>
	    /// Generic counterparts of the Type-based overloads. They return T without the caller
	    /// needing a cast.
	    /// </summary>
	    T Resolve<T>(string arg1Name, object arg1Value,
					 string arg2Name, object arg2Value,
					 string arg3Name, object arg3Value);

		/// <summary>
		/// Watch the position of the name: in the generic forms it comes first, and a string
		/// argument in the wrong slot can bind to a different overload.
		/// </summary>
		T Resolve<T>(string name, string arg1Name, object arg1Value,
					 string arg2Name, object arg2Value,
					 string arg3Name, object arg3Value);


	    /// <summary>
	    /// Without a name, this expects exactly one matching registration for T.
	    /// </summary>
	    T Resolve<T>(string arg1Name, object arg1Value,
	                 string arg2Name, object arg2Value);

	    /// <summary>
	    /// The name parameter precedes the argument pairs, which sets this overload apart from the
	    /// unnamed two-argument form.
	    /// </summary>
	    T Resolve<T>(string name, string arg1Name, object arg1Value,
	                 string arg2Name, object arg2Value);


	    /// <summary>
	    /// This one-pair overload and Resolve&lt;T&gt;(string name, ...) can look alike at call
	    /// sites, so use named arguments when the meaning is unclear.
	    /// </summary>
	    T Resolve<T>(string arg1Name, object arg1Value);

	    T Resolve<T>(string name, string arg1Name, object arg1Value);

		#endregion
		/// <summary>
		/// This should be used for binding constant values in the container.
		/// Constant values are still singletons.  When you resolve the type,
		/// you get back the configured instance.
		/// </summary>
		void BindToConstant<T>(T obj);

		/// <summary>
		/// Binds a named constant.
		/// </summary>
		void BindToConstant<T>(string name, T obj);

		/// <summary>
		/// Binds a singleton instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// store a singleton instance.
		/// </summary>
		/// <example>[TForm = MyForm][TClass = MyForm]</example>
		void BindToSingleton<TInterface, TClass>() where TClass : TInterface;

		/// <summary>
		/// Binds a singleton instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// store a singleton instance.
		/// </summary>
		/// <example>[Name = "myNamedForm"][TForm = MyForm][TClass = MyForm]</example>
		void BindToSingleton<TInterface, TClass>(string name) where TClass : TInterface;

		/// <summary>
		/// Binds a singleton instance to a type.
		/// </summary>
		void BindToSingleton<TInterface>(Func<TInterface> method);

		/// <summary>
		/// Binds a named singleton instance to a type.
		/// </summary>
		void BindToSingleton<TInterface>(string name, Func<TInterface> method);

		/// <summary>
		/// Binds a per resolution instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// return a unique instance on every resolve call.
		/// </summary>
		/// <example>[TForm = MyForm][TClass = MyForm]</example>
		void BindTo<TInterface, TClass>() where TClass : TInterface;

		/// <summary>
		/// Binds a per resolution instance of a concrete type to an interface.
		///
		/// The container will use the type passed to construct and
		/// return a unique instance on every resolve call.
		/// </summary>
		/// <example>[Name = "myNamedForm"][TForm = MyForm][TClass = MyForm]</example>
		void BindTo<TInterface, TClass>(string name) where TClass : TInterface;

		/// <summary>
		/// Binds a method to a type, wrapping the method in a delegate for resolution.
		/// </summary>
		void BindTo<TInterface>(Func<TInterface> method);

		/// <summary>
		/// Binds a named method to a type, wrapping the method in a delegate for resolution.
		/// </summary>
		void BindTo<TInterface>(string name, Func<TInterface> method);

		/// <summary>
		/// This allows you to remove a previous registered type from
		/// the container.
		/// </summary>
		void RemoveBinding<T>();
	}
}
