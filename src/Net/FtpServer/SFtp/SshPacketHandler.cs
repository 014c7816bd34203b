using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.DevTunnels.Ssh;
using Microsoft.DevTunnels.Ssh.Events;
using Microsoft.DevTunnels.Ssh.IO;
using Microsoft.DevTunnels.Ssh.Messages;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http.Javascript.Shells;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// Handles the channels a logged-in client opens: "session" channels only, on which the
	/// "sftp" subsystem, "scp" commands and a terminal shell run as the site's and the user's
	/// switches allow. Every other channel and request is refused.
	/// </summary>
	internal class SshPacketHandler
	{
		private static readonly Logger log = Logger.GetLogger("SSHConnection");

		private SFTPServerTransport transport;

		internal SshPacketHandler(SFTPServerTransport transport)
		{
			this.transport = transport;
		}

		internal void OnChannelOpening(object sender, SshChannelOpeningEventArgs e)
		{
			if (e.Channel.ChannelType != SshChannel.SessionChannelType)
			{
				log.Debug("Channel type {0} refused", e.Channel.ChannelType);
				e.FailureReason = SshChannelOpenFailureReason.AdministrativelyProhibited;
				return;
			}
			SshChannel channel = e.Channel;
			string term = null;
			channel.Request += delegate(object s, SshRequestEventArgs<ChannelRequestMessage> r)
			{
				Logger.SetTag(transport.LogTag);
				try
				{
					OnRequest(channel, r, ref term);
				}
				catch (Exception ex)
				{
					log.Error("Channel request {0} failed", ex, r.RequestType);
					r.IsAuthorized = false;
				}
			};
		}

		/// <summary>
		/// A request on a session channel: starts the job it asks for (once the reply has been
		/// sent), or refuses it. What reads the channel is made at once, so that no data the
		/// client sends after the reply is missed.
		/// </summary>
		private void OnRequest(SshChannel channel, SshRequestEventArgs<ChannelRequestMessage> e, ref string term)
		{
			SSHUserSession session = transport.UserSession;
			Action job = null;
			switch (e.RequestType)
			{
				case "subsystem":
					string name = e.Request.ConvertTo<SubsystemRequestMessage>().Name;
					if (name == "sftp" && IsEnabled("SFTPEnabled"))
					{
						session.SetProtocolName("SFTP");
						SFTPSubsystem sftp = new SFTPSubsystem(session, new SshStream(channel));
						job = sftp.Run;
					}
					break;
				case ChannelRequestTypes.Command:
					string command = e.Request.ConvertTo<CommandRequestMessage>().Command;
					if (command != null && command.StartsWith("scp ") && IsTrial() && IsEnabled("SCPEnabled"))
					{
						session.SetProtocolName("SCP");
						job = new SCPServer(session, channel, command).Run;
					}
					break;
				case ChannelRequestTypes.Terminal:
					term = e.Request.ConvertTo<TerminalRequestMessage>().Term;
					e.IsAuthorized = IsTrial() && IsEnabled("SSHTerminalEnabled");
					return;
				case ChannelRequestTypes.Shell:
					if (term != null && IsTrial() && IsEnabled("SSHTerminalEnabled"))
					{
						session.SetProtocolName("SSH");
						SSHServerChannel shellChannel = new SSHServerChannel(channel);
						job = delegate { shellChannel.Receive(new JavascriptShell(shellChannel, session)); };
					}
					break;
			}
			log.Debug("Channel request {0}: {1}", e.RequestType, job != null ? "accepted" : "refused");
			e.IsAuthorized = job != null;
			if (job != null)
			{
				ILogTag logTag = transport.LogTag;
				e.ResponseContinuation = delegate
				{
					Thread thread = new Thread(delegate()
					{
						Logger.SetTag(logTag);
						try
						{
							job();
						}
						catch (Exception ex)
						{
							log.Warn("{0} on channel {1} ended: {2}", e.RequestType, channel.ChannelId, ex.Message);
							channel.CloseAsync(1).Wait();
						}
						finally
						{
							Logger.ClearTag();
						}
					});
					thread.IsBackground = true;
					thread.Start();
					return Task.CompletedTask;
				};
			}
		}

		/// <summary>
		/// True if the site and the logged-in user both have the switch on (a column of the
		/// Site and User tables).
		/// </summary>
		private bool IsEnabled(string column)
		{
			Site site = transport.Site;
			ConfigDataSet config = site.Server.Config;
			lock (config)
			{
				ConfigDataSet.SiteRow siteRow = config.Site.FindBySiteID(site.SiteID);
				ConfigDataSet.UserRow userRow = config.User.FindByUserID(transport.UserSession.User.UserID);
				return siteRow != null && userRow != null && (bool)siteRow[column] && (bool)userRow[column];
			}
		}

		/// <summary>
		/// SCP and the terminal need the Trial edition or above.
		/// </summary>
		private bool IsTrial()
		{
			return (int)transport.Site.Server.Config.ConfigEdition >= (int)Licensing.ConfigEdition.Trial;
		}

		/// <summary>
		/// A "subsystem" request: the subsystem's name follows the request.
		/// </summary>
		private class SubsystemRequestMessage : ChannelRequestMessage
		{
			internal string Name;

			protected override void OnRead(ref SshDataReader reader)
			{
				base.OnRead(ref reader);
				Name = reader.ReadString(Encoding.UTF8);
			}
		}
	}
}
