namespace EnterpriseDT.Net.Ftp
{
	using System;

	/// <summary>
	/// Identifies the connection method an asynchronous task runs.
	/// </summary>
	public enum MethodIdentifier
	{
		Connect,
		Close,
		Login,
		ChangeWorkingDirectory,
		GetFiles,
		GetFileInfos,
		DownloadFile,
		UploadFile,
		DownloadStream,
		UploadStream,
		DeleteFile,
		RenameFile,
		CreateDirectory,
		DeleteDirectory,
		GetSize,
		Exists,
		GetLastWriteTime,
		InvokeFTPCommand,
		InvokeSiteCommand,
		InvokeAdminCommand,
		InvokeCommandSSH,
		ChangeMode,
		ChangeOwner,
		ChangeGroup,
		CreateSymbolicLink
	}

	/// <summary>
	/// Marks the method an asynchronous task with the given identifier runs, with its
	/// parameter types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class MethodIdentifierAttribute : Attribute
	{
		private MethodIdentifier identifier;
		private Type[] argumentTypes;

		public MethodIdentifierAttribute(MethodIdentifier identifier, params Type[] argumentTypes)
		{
			this.identifier = identifier;
			this.argumentTypes = argumentTypes;
		}

		public MethodIdentifier Identifier
		{
			get { return identifier; }
		}

		public Type[] ArgumentTypes
		{
			get { return argumentTypes; }
		}
	}

	/// <summary>
	/// Position of a property in property grids.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		private int order;

		public PropertyOrderAttribute(int order)
		{
			this.order = order;
		}

		public int Order
		{
			get { return order; }
		}
	}
}
