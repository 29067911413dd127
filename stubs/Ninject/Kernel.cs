// Stand-in for Ninject: a small kernel with the members that Elnobex.Mobile.IocContainer.IoC
// calls. Bindings to a type, a constant or a method, singleton scope, names, constructor
// injection with constructor arguments by parameter name, and implicit self-binding of
// concrete classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Syntax;

namespace Ninject
{
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Holds only the members this program calls; Ninject's IKernel has many more, such as Unbind,
    /// Rebind and Load.
    /// </summary>
    public interface IKernel
    {
        IBindingToSyntax<T> Bind<T>();

        object Get(Type service, params IParameter[] parameters);

        object Get(Type service, string name, params IParameter[] parameters);

        T Get<T>(params IParameter[] parameters);

        T Get<T>(string name, params IParameter[] parameters);

        IEnumerable<IBinding> GetBindings(Type service);

        void RemoveBinding(IBinding binding);
    }

    public class StandardKernel : IKernel
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly object _lock = new object();

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            lock (_lock)
            {
                _bindings.Add(binding);
            }
            return new BindingBuilder<T>(binding);
        }

        public object Get(Type service, params IParameter[] parameters) => Resolve(service, null, parameters);

        public object Get(Type service, string name, params IParameter[] parameters) => Resolve(service, name, parameters);

        public T Get<T>(params IParameter[] parameters) => (T)Resolve(typeof(T), null, parameters);

        public T Get<T>(string name, params IParameter[] parameters) => (T)Resolve(typeof(T), name, parameters);

        public IEnumerable<IBinding> GetBindings(Type service)
        {
            lock (_lock)
            {
                return _bindings.Where(b => b.Service == service).Cast<IBinding>().ToArray();
            }
        }

        public void RemoveBinding(IBinding binding)
        {
            lock (_lock)
            {
                _bindings.Remove((Binding)binding);
            }
        }

        private object Resolve(Type service, string name, IParameter[] parameters)
        {
            List<Binding> matches;
            lock (_lock)
            {
                matches = _bindings.Where(b => b.Service == service && (name == null || b.Name == name)).ToList();
            }

            if (matches.Count > 1)
            {
                throw new ActivationException($"More than one matching bindings are available for {service}.");
            }

            if (matches.Count == 0)
            {
                if (name == null && IsSelfBindable(service))
                {
                    return Create(service, parameters ?? new IParameter[0]);
                }
                throw new ActivationException($"No matching bindings are available for {service}{(name == null ? "" : " named " + name)}.");
            }

            var binding = matches[0];
            if (!binding.Singleton)
            {
                return Activate(binding, parameters);
            }

            lock (binding)
            {
                if (!binding.HasInstance)
                {
                    binding.Instance = Activate(binding, parameters);
                    binding.HasInstance = true;
                }
                return binding.Instance;
            }
        }

        private object Activate(Binding binding, IParameter[] parameters)
        {
            switch (binding.Target)
            {
                case BindingTarget.Constant:
                    return binding.Constant;
                case BindingTarget.Method:
                    return binding.Method(new Context(this, parameters));
                default:
                    return Create(binding.Implementation, parameters ?? new IParameter[0]);
            }
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string);
        }

        private object Create(Type type, IParameter[] parameters)
        {
            var arguments = parameters.OfType<ConstructorArgument>().ToList();
            // Constructors are ranked by matching ConstructorArguments, then by parameter count;
            // Ninject's scorer first takes a constructor marked with its Inject attribute, which
            // this stub has no counterpart for.
            var constructors = type.GetConstructors().OrderByDescending(c => Score(c, arguments)).ThenByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var values = new List<object>();
                foreach (var parameter in constructor.GetParameters())
                {
                    var argument = arguments.FirstOrDefault(a => a.Name == parameter.Name);
                    if (argument != null)
                    {
                        values.Add(argument.Value);
                    }
                    else if (CanResolve(parameter.ParameterType))
                    {
                        // This stub has no cycle check: Ninject throws ActivationException for a
                        // cyclical dependency, while here a cycle recurses without end.
                        values.Add(Resolve(parameter.ParameterType, null, new IParameter[0]));
                    }
                    else if (parameter.HasDefaultValue)
                    {
                        values.Add(parameter.DefaultValue);
                    }
                    else
                    {
                        values = null;
                        break;
                    }
                }

                if (values != null)
                {
                    try
                    {
                        return constructor.Invoke(values.ToArray());
                    }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        throw e.InnerException;
                    }
                }
            }
            throw new ActivationException($"No constructor of {type} can be satisfied.");
        }

        private int Score(ConstructorInfo constructor, List<ConstructorArgument> arguments)
        {
            var parameters = constructor.GetParameters();
            if (parameters.Any(p => arguments.All(a => a.Name != p.Name) && !CanResolve(p.ParameterType) && !p.HasDefaultValue))
            {
                return -1;
            }
            return parameters.Count(p => arguments.Any(a => a.Name == p.Name)) * 100 + parameters.Length;
        }

        private bool CanResolve(Type type)
        {
            lock (_lock)
            {
                if (_bindings.Any(b => b.Service == type))
                {
                    return true;
                }
            }
            return IsSelfBindable(type) && type.GetConstructors().Any(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || p.HasDefaultValue));
        }
    }
}

namespace Ninject.Activation
{
    /// <summary>
    /// Only Kernel is exposed here; Ninject's IContext also carries the request, the binding and
    /// the parameters.
    /// </summary>
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    internal class Context : IContext
    {
        public Context(IKernel kernel, Ninject.Parameters.IParameter[] parameters)
        {
            Kernel = kernel;
            Parameters = parameters;
        }

        public IKernel Kernel { get; }

        public Ninject.Parameters.IParameter[] Parameters { get; }
    }
}

namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }
    }

    public class ConstructorArgument : IParameter
    {
        public ConstructorArgument(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}

namespace Ninject.Planning.Bindings
{
    /// <summary>
    /// Only Service is exposed; Ninject's IBinding also carries metadata such as the name, the
    /// target and the scope.
    /// </summary>
    public interface IBinding
    {
        Type Service { get; }
    }

    internal enum BindingTarget
    {
        Type,
        Constant,
        Method
    }

    internal class Binding : IBinding
    {
        public Binding(Type service)
        {
            Service = service;
            Implementation = service;
        }

        public Type Service { get; }

        public string Name { get; set; }

        public BindingTarget Target { get; set; }

        public Type Implementation { get; set; }

        public object Constant { get; set; }

        public Func<Ninject.Activation.IContext, object> Method { get; set; }

        public bool Singleton { get; set; }

        public bool HasInstance { get; set; }

        public object Instance { get; set; }
    }
}

namespace Ninject.Syntax
{
    public interface IBindingNamedSyntax<T>
    {
        IBindingNamedSyntax<T> Named(string name);
    }

    public interface IBindingWhenInNamedWithOrOnSyntax<T> : IBindingNamedSyntax<T>
    {
        IBindingNamedSyntax<T> InSingletonScope();
    }

    public interface IBindingToSyntax<T>
    {
        IBindingWhenInNamedWithOrOnSyntax<T> To<TImplementation>() where TImplementation : T;

        IBindingWhenInNamedWithOrOnSyntax<T> ToConstant(T value);

        IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<Ninject.Activation.IContext, T> method);
    }

    internal class BindingBuilder<T> : IBindingToSyntax<T>, IBindingWhenInNamedWithOrOnSyntax<T>
    {
        private readonly Binding _binding;

        public BindingBuilder(Binding binding)
        {
            _binding = binding;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> To<TImplementation>() where TImplementation : T
        {
            _binding.Target = BindingTarget.Type;
            _binding.Implementation = typeof(TImplementation);
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToConstant(T value)
        {
            _binding.Target = BindingTarget.Constant;
            _binding.Constant = value;
            _binding.Singleton = true;
            return this;
        }

        public IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<Ninject.Activation.IContext, T> method)
        {
            _binding.Target = BindingTarget.Method;
            _binding.Method = context => method(context);
            return this;
        }

        public IBindingNamedSyntax<T> InSingletonScope()
        {
            _binding.Singleton = true;
            return this;
        }

        public IBindingNamedSyntax<T> Named(string name)
        {
            _binding.Name = name;
            return this;
        }
    }
}
