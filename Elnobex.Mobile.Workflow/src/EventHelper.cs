/*
 * Resolves a handler object for a type named in the workflow definition, finds its public method
 * by name and invokes it with a WorkflowArgs or EventTriggerArgs placed in the matching parameter
 * slot. Evaluations and triggers hand back the handler's bool, awaiting the returned task when
 * there is one. Overrides run every handler registered for an event name and drop the results. All
 * three paths share one per-type cache of handler instances, so each type is resolved through the
 * service locator only once per helper.
 */
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Calls workflow handlers by reflection, resolving each handler type once per instance and
    /// reusing it afterwards.
    /// </summary>
    public class EventHelper
    {
        /// <summary>
        /// Filled lazily by GetEventHandler and never cleared, so each handler object lives as long
        /// as this helper.
        /// </summary>
        private Dictionary<System.Type, object> EventHandlerCache { get; }

        private readonly ILogger _logger;

        public EventHelper()
        {
            _logger = ServiceLocator.Resolve<ILogger>();

            EventHandlerCache = new Dictionary<System.Type, object>();
        }

        /// <summary>
        /// Returns false when the named public method is missing; handlers must return bool or
        /// Task&lt;bool&gt;, otherwise the cast throws.
        /// </summary>
        public virtual async Task<bool> ExecuteEvaluation(IWorkflow workflow, Evaluation evaluation)
        {
            var evaluationHandlerInfo = evaluation.EvaluationHandler;
            var type = evaluationHandlerInfo.DeclaringType;

            _logger.LogMessage(LogLevel.Info, $"{nameof(ExecuteEvaluation)} Type={type}, MethodName={evaluationHandlerInfo.MethodName}");

            // The handler is resolved and cached before the method lookup, so a missing method
            // still leaves its type in the cache.
            var handler = GetEventHandler(type);

            // Type.GetMethod(string) sees only public methods and throws AmbiguousMatchException
            // when the handler has overloads with this name.
            var methodInfo = type.GetMethod(evaluationHandlerInfo.MethodName);
            if (methodInfo == null)
            {
                return false;
            }

            var args = new WorkflowArgs
                       {
                           Workflow = workflow
                       };
            // For a handler such as Check(WorkflowArgs a) this gives [args]; for Check() it gives
            // an empty array.
            var parameters = GetMethodParameters(methodInfo, typeof(WorkflowArgs), args);

            return await ExecuteMethod(methodInfo, handler, parameters);
        }

        public virtual async Task<bool> ExecuteTrigger(IWorkflow workflow, EventTrigger trigger)
        {
            var type = trigger.EventHandler.DeclaringType;
            var methodName = trigger.EventHandler.MethodName;
            var eventData = trigger.EventData;
            // The event data is serialised only for the log line below; the handler gets the
            // object itself.
            var eventDataString = eventData == null ? "null" : JsonConvert.SerializeObject(eventData);

            _logger.LogMessage(LogLevel.Info, $"{nameof(ExecuteTrigger)} HandlerType={type}, MethodName={methodName}, EventData={eventDataString}");

            var handler = GetEventHandler(type);

            System.Reflection.MethodInfo methodInfo = type.GetMethod(methodName);
            if (methodInfo == null)
            {
                return false;
            }

            EventTriggerArgs args = new EventTriggerArgs
                                        {
                                            EventData = eventData,
                                            Workflow = workflow
                                        };
            object[] parameters = GetMethodParameters(methodInfo, typeof(EventTriggerArgs), args);

            return await ExecuteMethod(methodInfo, handler, parameters);
        }

        private async Task<bool> ExecuteMethod(System.Reflection.MethodInfo methodInfo, object handler, object[] parameters)
        {
            // Any return type exposing GetAwaiter is cast to Task<bool>, so a plain Task or
            // Task<int> throws InvalidCastException here.
            bool result;
            if (methodInfo.ReturnType.GetMethod(nameof(Task.GetAwaiter)) != null)
            {
                // A handler returning Task<bool> is awaited here, so its result arrives after the
                // handler's own asynchronous work has finished.
                result = await (Task<bool>)methodInfo.Invoke(handler, parameters);
            }
            else
            {
                // A plain bool return comes back boxed from Invoke and is unboxed here; Invoke
                // wraps an exception thrown by the handler in TargetInvocationException.
                result = (bool)methodInfo.Invoke(handler, parameters);
            }
            return result;
        }

        /// <summary>
        /// Runs every override whose EventName matches exactly (case-sensitive); return values are
        /// ignored and async handlers are not awaited.
        /// </summary>
        public void ExecuteOverride(IWorkflow workflow, List<EventOverride> eventOverrides, string eventName)
        {
            _logger.LogMessage(LogLevel.Info, "ExecuteOverride EventName=" + eventName);

            // A null list gives a null Count, which does not equal 0, so this test passes on null
            // and the separate null check below is what stops it.
            if (eventOverrides?.Count == 0)
            {
                return;
            }

            if (eventOverrides == null)
            {
                return;
            }

            // An override with a null EventName throws NullReferenceException on this Equals call.
            foreach (var eventOverride in eventOverrides
                .Where(x => x.EventName.Equals(eventName)))
            {
                var type = eventOverride.EventHandler.DeclaringType;
                var methodName = eventOverride.EventHandler.MethodName;
                _logger.LogMessage(LogLevel.Info, $"{nameof(ExecuteOverride)} HandlerType={type}, MethodName={methodName}");

                var handler = GetEventHandler(type);

                System.Reflection.MethodInfo methodInfo = type.GetMethod(methodName);
                if (methodInfo == null)
                {
                    continue;
                }

                WorkflowArgs args = new WorkflowArgs
                                        {
                                            Workflow = workflow,
                                        };
                object[] parameters = GetMethodParameters(methodInfo, typeof(WorkflowArgs), args);

                // A Task returned by an async handler is discarded, so the loop can start the next
                // matching override before this one has finished.
                methodInfo?.Invoke(handler, parameters);
            }
        }

        /// <summary>
        /// Only the first parameter of exactly requiredType gets the value; every other slot stays
        /// null, e.g. (string, WorkflowArgs) gets [null, args].
        /// </summary>
        private static object[] GetMethodParameters(MethodBase methodInfo, System.Type requiredType, object value)
        {
            var methodParameters = methodInfo.GetParameters();
            var methodParameterCount = methodParameters.Length;

            var parameters = new object[methodParameterCount];

            // A parameterless method gets an empty array, which Invoke accepts.
            if (methodParameterCount <= 0)
            {
                return parameters;
            }

            for (var i = 0; i < methodParameterCount; i++)
            {
                // Type equality is exact: a parameter declared as object or as a base type of
                // requiredType is not matched, so Handle(object o) gets [null].
                if (methodParameters[i].ParameterType.Equals(requiredType))
                {
                    parameters[i] = value;
                    break;
                }
            }

            return parameters;
        }

        /// <summary>
        /// The first resolved instance for a type is kept for the life of this helper.
        /// </summary>
        private object GetEventHandler(System.Type type)
        {
            // Whatever Resolve returns for the type is stored as it is and handed back on every
            // later lookup.
            if (!EventHandlerCache.ContainsKey(type))
            {
                EventHandlerCache.Add(type, ServiceLocator.Resolve(type));
            }

            return EventHandlerCache[type];
        }
    }
}
