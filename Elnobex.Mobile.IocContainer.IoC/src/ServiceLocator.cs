using System;
using Ninject;

namespace Elnobex.Mobile.IocContainer.IoC
{
	/// <summary>
	/// This is just a wrapper for the Ninject container providing
	/// some consumable interface methods. If we need to switch out
	/// the container in the future, this can be done transparently
	/// </summary>
	public static class ServiceLocator
	{
		/// <summary>
		/// Holds the one container shared across the app. It must be set before any Resolve call.
		/// </summary>
		private static IContainer _container;

		/// <summary>
		/// A later call replaces the container for all callers. Bindings made on the earlier one
		/// are not carried over. Passing null puts the locator back into its uninitialised state.
		/// </summary>
		public static void SetContainer(IContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// Every public member goes through here, so a missing container fails at the point of use
		/// rather than at startup.
		/// </summary>
		private static IContainer GetContainer()
		{
			// Make sure the container has been initialized
			if (_container == null)
			{
				// Thrown explicitly with a message, so the failure names its cause instead of
				// surfacing as a bare dereference error.
				throw new NullReferenceException("Container has not been initialised.");
			}

			return _container;
		}

		/// <summary>
		/// Returns an instance of type.
		/// This is constructed from the type specified.
		/// </summary>
		public static T Resolve<T>()
		{
			return GetContainer().Resolve<T>();

		}

		/// <summary>
		/// Returns the same instance for a given name, type combination,
		/// in the case of a singleton scoped type.
		/// </summary>
		public static T Resolve<T>(string name)
		{
			return GetContainer().Resolve<T>(name);
		}

	    /// <summary>
	    /// Returns an instance of type.
	    /// This is constructed from the type specified.
	    /// </summary>
	    public static object Resolve(Type type)
	    {
	        return GetContainer().Resolve(type);
	    }

	    /// <summary>
	    /// Returns the same instance for a given name, type combination,
	    /// in the case of a singleton scoped type.
	    /// </summary>
	    public static object Resolve(Type type, string name)
	    {
	        return GetContainer().Resolve(type, name);
	    }

	    #region 3, 2 and 1 ctor args

		/// <summary>
		/// The ctor-arg overloads forward directly, so the same null-name skipping rules apply as
		/// in Container.
		/// </summary>
		public static object Resolve(Type type, string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			return GetContainer().Resolve(type, arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
		}

		public static object Resolve(Type type, string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			return GetContainer().Resolve(type, name, arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
		}

		public static object Resolve(Type type, string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return GetContainer().Resolve(type, arg1Name, arg1Value, arg2Name, arg2Value);
		}

		public static object Resolve(Type type, string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return GetContainer().Resolve(type, name, arg1Name, arg1Value, arg2Name, arg2Value);
		}

		public static object Resolve(Type type, string arg1Name, object arg1Value)
		{
			return GetContainer().Resolve(type, arg1Name, arg1Value);
		}

		public static object Resolve(Type type, string name, string arg1Name, object arg1Value)
		{
			return GetContainer().Resolve(type, name, arg1Name, arg1Value);
		}

		public static T Resolve<T>(string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			return GetContainer().Resolve<T>(arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
		}

		public static T Resolve<T>(string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value, string arg3Name, object arg3Value)
		{
			return GetContainer().Resolve<T>(name, arg1Name, arg1Value, arg2Name, arg2Value, arg3Name, arg3Value);
		}

		public static T Resolve<T>(string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return GetContainer().Resolve<T>(arg1Name, arg1Value, arg2Name, arg2Value);
		}

		public static T Resolve<T>(string name, string arg1Name, object arg1Value, string arg2Name, object arg2Value)
		{
			return GetContainer().Resolve<T>(name, arg1Name, arg1Value, arg2Name, arg2Value);
		}

		public static T Resolve<T>(string arg1Name, object arg1Value)
		{
			return GetContainer().Resolve<T>(arg1Name, arg1Value);
		}

		public static T Resolve<T>(string name, string arg1Name, object arg1Value)
		{
			return GetContainer().Resolve<T>(name, arg1Name, arg1Value);
		}
		#endregion
	}
}
