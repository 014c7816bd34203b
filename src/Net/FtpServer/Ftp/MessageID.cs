using System;
using System.Reflection;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// Identifies the text of an FTP reply. The text is looked up in the configuration's
	/// language messages (message ID = the member's name); when the configuration has no row for
	/// it, the English text of its <see cref="DefaultTextAttribute"/> is used. Texts are format
	/// strings whose arguments the command processors supply.
	/// </summary>
	internal enum MessageID
	{
		[DefaultText("{0} ready")]
		Welcome,

		[DefaultText("Client {0}")]
		Client,

		[DefaultText("{0}={1}; {2}={3}; {4}={5}; {6}={7}; {8}={9};")]
		CSID,

		[DefaultText("Directory changed to {0}")]
		ChangedDir,

		[DefaultText("Invalid file or folder name")]
		InvalidFileOrFolderName,

		[DefaultText("{0}: Permission denied")]
		OperationNotPermitted,

		[DefaultText("{0}: No such file or folder")]
		NoSuchFile,

		[DefaultText("Server error")]
		ServerError,

		[DefaultText("{0}: Folder already exists")]
		DirectoryExists,

		[DefaultText("{0}: A file with that name already exists")]
		FileExists,

		[DefaultText("\"{0}\" created")]
		CreatedDir,

		[DefaultText("Invalid folder name")]
		InvalidDirectoryName,

		[DefaultText("{0}: Operation not supported")]
		OperationNotSupported,

		[DefaultText("Security exchange must be completed first (AUTH TLS)")]
		AuthRequired,

		[DefaultText("{0} command successful")]
		CommandSuccessful,

		[DefaultText("{0}")]
		System,

		[DefaultText("Password required for {0}")]
		PasswordRequired,

		[DefaultText("User {0} logged in")]
		LoggedIn,

		[DefaultText("Login incorrect")]
		LoginIncorrect,

		[DefaultText("User {0} is disabled")]
		UserDisabled,

		[DefaultText("Account of user {0} has expired")]
		UserExpired,

		[DefaultText("Password of user {0} has expired")]
		PasswordExpired,

		[DefaultText("User {0} may not use {1}")]
		ProtocolNotAllowed,

		[DefaultText("TLS required: use AUTH TLS before logging in")]
		TLSRequired,

		[DefaultText("Please log in with USER and PASS")]
		NotLoggedIn,

		[DefaultText("Log in with USER first")]
		UserFirst,

		[DefaultText("Already logged in")]
		AlreadyLoggedIn,

		[DefaultText("Goodbye")]
		Goodbye,

		[DefaultText("AUTH {0} successful")]
		AuthOK,

		[DefaultText("AUTH {0} not supported")]
		AuthNotSupported,

		[DefaultText("Connection already secured")]
		AlreadySecure,

		[DefaultText("TLS is not available")]
		TLSNotAvailable,

		[DefaultText("{0} command not implemented")]
		CommandNotImplemented,

		[DefaultText("Syntax error, command unrecognized")]
		SyntaxError,

		[DefaultText("{0}")]
		CustomCommandResult,

		[DefaultText("SITE {0}: command not recognized")]
		CustomCommandUnknown,

		[DefaultText("SITE {0} failed: {1}")]
		CustomCommandFailed,

		[DefaultText("The following SITE commands are recognized:")]
		CustomCommandHelp,

		[DefaultText("Too many failed logins")]
		TooManyLoginAttempts,
	}

	/// <summary>
	/// English text of a <see cref="MessageID"/>, used when the configuration has none.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class DefaultTextAttribute : Attribute
	{
		private string text;

		internal DefaultTextAttribute(string text)
		{
			this.text = text;
		}

		internal string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Returns the default text of the given message.
		/// </summary>
		internal static string GetText(MessageID id)
		{
			FieldInfo field = typeof(MessageID).GetField(id.ToString());
			DefaultTextAttribute attribute = field != null ? field.GetCustomAttribute<DefaultTextAttribute>() : null;
			return attribute != null ? attribute.Text : id.ToString();
		}
	}
}
