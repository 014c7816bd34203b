using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;

using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Core;
using System.Threading;

namespace EnterpriseDT.Net.FtpServer.Email
{		
	/// <summary>
	/// Processes email 
	/// </summary>
	class EmailProcessor : IDisposable, IEmailSender
	{
		private static readonly Logger log = Logger.GetLogger("EmailProcessor");
		
		/// <summary>
		/// Flag indicating if we have a processing thread running
		/// </summary>
		private bool processing;

		/// <summary>
		/// Thread destruction flag
		/// </summary>
		private bool terminate;

		/// <summary>
		/// Thread logging tag
		/// </summary>
		private ILogTag logTag;

		/// <summary>
		/// The SMTP client
		/// </summary>
		private SmtpClient smtpClient;
		 
		/// <summary>
		/// The message queue
		/// </summary>
		private Queue<MailMessage> messageQueue;
		
		/// <summary>
		/// Signalled when messages are available to process
		/// </summary>
		private ManualResetEvent messageAvailable;
		
		/// <summary>
		/// Latch indicating if any messages are being processed
		/// </summary>
		private ManualResetEvent messageProcessing;
		
		/// <summary>
		/// Synchronisation object
		/// </summary>
		private object syncRoot;

		/// <summary>
		/// The configuration object
		/// </summary>
		private IAutoNotifyConfiguration configuration;

		/// <summary>
		/// Constructor
		/// </summary>
		internal EmailProcessor(IAutoNotifyConfiguration configuration, ILogTag logTag)
		{
			this.syncRoot = new Object();
			this.messageQueue = new Queue<MailMessage>();
			this.messageAvailable = new ManualResetEvent(false);

			// Processing state
			this.messageProcessing = new ManualResetEvent(true);

			// Save configuration
			this.configuration = configuration;
			this.logTag = logTag;
			// Monitor for changes to email configuration
			configuration.OnEmailConfigurationChanged += new EventHandler(configuration_OnEmailConfigurationChanged);			
		}

        /// <summary>
        /// Handle a change to email configuration
        /// </summary>
        private void configuration_OnEmailConfigurationChanged(object sender, 
            EventArgs e)
        {
            lock (syncRoot)
            {
                // Destroy the SMTP client - lazy creation will remake it
                log.Info("Email configuration changed");
                if (smtpClient != null) {
                    DestroySMTPClient();
                }
            }
        }

        /// <summary>
        /// Validate a certificate for TLS/SSL connection to an SMTP client
        /// </summary>
        public static bool ValidateCert(object sender, 
            X509Certificate certificate, X509Chain chain, 
            SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors != SslPolicyErrors.None) {
                log.Warn("Remote server certificate validation failed: " + sslPolicyErrors);
                return false;
            }
            return true;
        }

		/// <summary>
		/// Setup the SMTP client
		/// </summary>
		internal void SetupSMTPClient()
		{
            lock (syncRoot) 
            {
                log.Debug("Setting up SMTP client");
                try {
                    smtpClient = new SmtpClient(configuration.SmtpHost, configuration.SmtpPort);

                    // Configure the client
                    smtpClient.EnableSsl = configuration.SmtpEnableSSL;
                    smtpClient.Timeout = 30000; // 30 seconds
                    if (configuration.SmtpUserName != null) {
                        smtpClient.Credentials = new NetworkCredential(configuration.SmtpUserName, 
                            configuration.SmtpPassword);
                    } else {
                        smtpClient.Credentials = null;
                    }
                } catch (Exception e) {
                    log.Error("Failed to set up SMTP client: " + e.Message);
                }
            }
		}

		/// <summary>
		/// Queue an email
		/// </summary>
		internal void QueueMessage(MailMessage message)
		{
			// Queue it
			lock (messageQueue)
			{				
				// Make sure the queue is not too large
				if (messageQueue.Count > 1000) 
				{
					MailMessage old = messageQueue.Dequeue();
					log.Warn("Message queue full ({0} messages): discarding oldest message ('{1}'). " +
                        "Check SMTP settings and SMTP server.", null, 1000, old.Subject);
				}
				messageQueue.Enqueue(message);
				messageProcessing.Reset();
								
				messageAvailable.Set();

				if (!processing)
				{
					processing = true;
					Thread procThread = new Thread(new ThreadStart(ProcessMessages));
					procThread.Start();
				}
			}
		}
		
		/// <summary>
		/// Processes items on the message queue and
		/// sends them via SMTP
		/// </summary>
		private void ProcessMessages()
		{
			try 
			{
				Logger.SetTag(logTag);

				log.Debug("Starting ProcessMessages()");

				// Loop until we are terminated
				while(!terminate)			
				{
					MailMessage m = null;
					lock (this.messageQueue) 
					{						
						if (messageQueue.Count > 0) 
						{
							// Get the message
							m = messageQueue.Dequeue();
							
							messageProcessing.Reset();
						}
						else
						{
							// Nothing available to process now
							messageAvailable.Reset();											
							messageProcessing.Set();
						}
					}

					// Process the email
					if (m != null) 
					{
						lock (syncRoot) 
						{
							if (smtpClient == null) 
							{						
								SetupSMTPClient();
							}
						
							// Send the email
							try 
							{
                                log.Info("Sending email to {0} (timeout={1}s): Subject={2}", 
                                    m.To, smtpClient.Timeout / 1000, m.Subject);
								smtpClient.Send(m);
								log.Debug("Notification sent to {0}", m.To);
							}
							catch (Exception e)
							{
								log.Error("Error sending e-mail notification to {0}", e, m.To);			
							}
						}
					} 
					else
					{					 						
						// Wait until we have more work to do
						messageAvailable.WaitOne();
					}
				}
			}
			catch (Exception e) 
			{
				log.Error("Error in ProcessMessages()", e);
			}
			finally 
			{
				log.Debug("Exiting ProcessMessages()");
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Queues the message for sending (the triggers' name for <see cref="QueueMessage"/>).
		/// </summary>
		public void Transfer(MailMessage message)
		{
			QueueMessage(message);
		}

		/// <summary>
		/// Dispose 
		/// </summary>
		public void Dispose()
		{
			log.Info("Waiting for mail queue to empty");
			messageProcessing.WaitOne();
			log.Info("Mail queue is empty");
			
			// Set the termination flag and allow the thread to proceed so it will die
			this.terminate = true;
			this.messageAvailable.Set();
			DestroySMTPClient();
		}

		/// <summary>
		/// Destroy the SMTP client
		/// </summary>
		private void DestroySMTPClient() 
		{
			lock (syncRoot) 
			{
				if (smtpClient != null) 
				{
					MethodInfo closeMethod = smtpClient.GetType().GetMethod("Dispose");
					if (closeMethod != null) 
					{
						closeMethod.Invoke(smtpClient, new object[] {});
					}
					// Must destroy object
					smtpClient = null;
				}
			}
		}
	}
}
