namespace EnterpriseDT.Net.Ssh
{
	using System;

	/// <summary>
	/// A keyboard-interactive prompt and the response to give when the server sends it.
	/// </summary>
	public class SSHAuthPrompt
	{
		private string prompt;
		private string response;

		public SSHAuthPrompt(string prompt, string response)
		{
			this.prompt = prompt;
			this.response = response;
		}

		/// <summary>
		/// The prompt text to match (case-insensitive, leading part).
		/// </summary>
		public string Prompt
		{
			get { return prompt; }
			set { prompt = value; }
		}

		public string Response
		{
			get { return response; }
			set { response = value; }
		}

		/// <summary>
		/// True when the server's prompt text is this prompt.
		/// </summary>
		public virtual bool Matches(string serverPrompt)
		{
			return serverPrompt != null && prompt != null &&
				serverPrompt.Trim().StartsWith(prompt.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			SSHAuthPrompt other = obj as SSHAuthPrompt;
			return other != null && other.prompt == prompt && other.response == response;
		}

		public override int GetHashCode()
		{
			return (prompt == null ? 0 : prompt.GetHashCode()) ^ (response == null ? 0 : response.GetHashCode());
		}
	}

	/// <summary>
	/// The usual "Password:" keyboard-interactive prompt.
	/// </summary>
	public class SSHPasswordPrompt : SSHAuthPrompt
	{
		public SSHPasswordPrompt(string password) : base("Password:", password)
		{
		}
	}
}
