/*
 * Runs a WCF host for ServerService as a Windows service and refuses to start unless
 * CommonCipher.WhatsMySide returns "Server". The constructor creates the host and hooks its
 * Faulted event. OnStart opens the host and sets IsStarted; OnStop unhooks the handler and closes
 * the host. After a start, a fault swaps in a fresh host that gets the same handler. Failures go
 * to the event log with every nested exception message.
 */
using C_Service_WCF;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using Lorrenia.CipherLibrary.CryptoApiWrapper;

namespace C_Service_WS
{
    public class CServiceWS : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        public CServiceWS()
        {
            InitializeComponent();

            WCFServiceHost = new ServiceHost(typeof(ServerService));
            this.WCFServiceHost.Faulted += new EventHandler(WCFServiceHost_Faulted);
        }
        /// <summary>
        /// Set only after Open succeeds, so the handler ignores faults raised before a successful
        /// start.
        /// </summary>
        private bool IsStarted { get; set; }
        private ServiceHost WCFServiceHost { get; set; }
        /// <summary>
        /// Walks the InnerException chain from the outermost exception, one message per line, and
        /// adds "。" after any message not ending in ".", "!" or "。". For example, an outer "Open
        /// failed" over an inner "Port busy." gives "Open failed。" and then "Port busy." on the
        /// next line.
        /// </summary>
        private static string GetAllExceptionMessages(Exception ex)
        {
            StringBuilder ExceptionMessages = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (ExceptionMessages.Length > 0)
                {
                    ExceptionMessages.Append(Environment.NewLine);
                }
                ExceptionMessages.Append(e.Message);
                if (!e.Message.EndsWith(".") && !e.Message.EndsWith("!") && !e.Message.EndsWith("。"))
                {
                    ExceptionMessages.Append("。");
                }
            }
            return ExceptionMessages.ToString();
        }
        protected override void OnStart(string[] args)
        {
            try
            {
                var WhoSide = CommonCipher.WhatsMySide();
                if ("Server" != WhoSide)
                {
                    throw new InvalidOperationException("Erroneous side of server: " + WhoSide);
                }
                this.WCFServiceHost.Open();
                this.IsStarted = true;
            }
            catch (Exception ex)
            {
                this.EventLog.WriteEntry("OnStart: " + GetAllExceptionMessages(ex), System.Diagnostics.EventLogEntryType.Error);
                throw; // The control manager is told that the start failed.
            }
        }

        protected override void OnStop()
        {
            if (this.WCFServiceHost != null)
            {
                // Unhooked first, so a fault raised while closing does not build and open a
                // replacement host.
                this.WCFServiceHost.Faulted -= new EventHandler(this.WCFServiceHost_Faulted);
                // Close is called only from the Opened state; a host in any other state is left as
                // it is.
                if (this.WCFServiceHost.State == CommunicationState.Opened)
                {
                    this.WCFServiceHost.Close();
                }
            }
        }
        private void WCFServiceHost_Faulted(object sender, EventArgs e)
        {
            if (!this.IsStarted)
            {
                return;
            }
            this.EventLog.WriteEntry("WCFServiceHost Faulted", System.Diagnostics.EventLogEntryType.Error);
            // A faulted host cannot be reopened, so it is aborted and replaced. The replacement
            // gets the same handler, which lets a later fault recover the same way.
            this.WCFServiceHost.Abort();
            this.WCFServiceHost = new ServiceHost(typeof(ServerService));
            this.WCFServiceHost.Faulted += new EventHandler(WCFServiceHost_Faulted);
            try
            {
                this.WCFServiceHost.Open();
            }
            catch (Exception ex)
            {
                // Raised on a callback thread, an exception here would end the process: the
                // failure is logged and the service stops as the control manager stops it.
                this.EventLog.WriteEntry("WCFServiceHost_Faulted: " + GetAllExceptionMessages(ex), System.Diagnostics.EventLogEntryType.Error);
                this.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.ServiceName = "C_Service";
        }
    }
}
