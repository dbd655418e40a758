using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading.Tasks;

namespace C_Service_WS
{
    /// <summary>
    /// A workaround for Mono, nothing more: Mono's ServiceHost does not serve operations that
    /// return Task/Task&lt;T&gt; (the reply carries an empty value). Before the host opens, this
    /// behavior sets the reply's ReturnValue.Type of each such operation to the task's result type
    /// (void for Task) and wraps its invoker so that it waits for the task and returns its result.
    /// The contract does not change. Mono also turns every FaultException into a generic fault
    /// when exception details are off, so the behavior adds an error handler that sends a
    /// FaultException as it is, as the .NET Framework does. The .NET Framework needs neither, so it
    /// acts only on Mono and does nothing elsewhere.
    /// App.config names it in the service behavior as &lt;taskOperations /&gt;.
    /// </summary>
    public class TaskOperationBehavior : IServiceBehavior
    {
        #region IServiceBehavior
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            // Mono builds the dispatch operations after the service behaviors are applied, and
            // builds their formatters from ReturnValue.Type then: so the description is changed
            // here, and each operation's behavior wraps the invoker once the operation exists.
            foreach (ServiceEndpoint tEndpoint in serviceDescription.Endpoints)
            {
                foreach (OperationDescription tOperation in tEndpoint.Contract.Operations)
                {
                    Type tReturnType = tOperation.SyncMethod?.ReturnType;
                    MessageDescription tReply = tOperation.Messages.FirstOrDefault(m => m.Direction == MessageDirection.Output);
                    if (tReturnType == null || !typeof(Task).IsAssignableFrom(tReturnType) || tReply?.Body.ReturnValue == null
                        || tOperation.Behaviors.Contains(typeof(TaskOperationInvoker)))
                    {
                        continue;
                    }
                    Type tResultType = tReturnType.IsGenericType ? tReturnType.GetGenericArguments()[0] : typeof(void);
                    tReply.Body.ReturnValue.Type = tResultType;
                    tOperation.Behaviors.Add(new TaskOperationInvoker(tResultType));
                }
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        { }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            foreach (ChannelDispatcher tDispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                tDispatcher.ErrorHandlers.Add(new FaultPassingErrorHandler());
            }
        }
        #endregion

        /// <summary>
        /// Sends a FaultException (with its code, reason and detail) as the fault of the reply.
        /// </summary>
        private class FaultPassingErrorHandler : IErrorHandler
        {
            public bool HandleError(Exception error)
            {
                return error is FaultException;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                if (error is FaultException tFaultException)
                {
                    fault = Message.CreateMessage(version, tFaultException.CreateMessageFault(), tFaultException.Action);
                }
            }
        }

        /// <summary>
        /// The invoker of one Task operation: calls the original invoker, waits for the task it
        /// returns and returns its result (null for Task). A failed task throws its exception in a
        /// TargetInvocationException, as a synchronous method's does, so Mono replies with the fault.
        /// </summary>
        private class TaskOperationInvoker : IOperationBehavior, IOperationInvoker
        {
            private readonly PropertyInfo _ResultProperty;
            private IOperationInvoker _Invoker;

            public TaskOperationInvoker(Type resultType)
            {
                this._ResultProperty = resultType == typeof(void) ? null : typeof(Task<>).MakeGenericType(resultType).GetProperty(nameof(Task<object>.Result));
            }

            #region IOperationBehavior
            public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
            {
                this._Invoker = dispatchOperation.Invoker;
                dispatchOperation.Invoker = this;
            }

            public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
            { }

            public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
            { }

            public void Validate(OperationDescription operationDescription)
            { }
            #endregion

            #region IOperationInvoker
            public bool IsSynchronous
            {
                get { return true; }
            }

            public object[] AllocateInputs()
            {
                return this._Invoker.AllocateInputs();
            }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                Task tTask = (Task)this._Invoker.Invoke(instance, inputs, out outputs);
                try
                {
                    tTask.Wait();
                }
                catch (AggregateException ex)
                {
                    throw new TargetInvocationException(ex.InnerException);
                }
                return this._ResultProperty?.GetValue(tTask);
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                throw new NotSupportedException();
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                throw new NotSupportedException();
            }
            #endregion
        }
    }

    /// <summary>
    /// Lets a service behavior in App.config name TaskOperationBehavior as &lt;taskOperations /&gt;.
    /// </summary>
    public class TaskOperationBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(TaskOperationBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new TaskOperationBehavior();
        }
    }
}
