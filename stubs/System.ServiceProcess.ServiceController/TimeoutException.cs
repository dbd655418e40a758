// Plain stand-in for the Windows service control manager as System.ServiceProcess reaches it:
// System.ServiceProcess.TimeoutException, thrown by ServiceController.WaitForStatus as in the framework.
using System;
using System.Runtime.Serialization;

namespace System.ServiceProcess
{
    [Serializable]
    public class TimeoutException : SystemException
    {
        public TimeoutException() { }

        public TimeoutException(string message) : base(message) { }

        public TimeoutException(string message, Exception innerException) : base(message, innerException) { }

        protected TimeoutException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
