/*
 * Folder configuration whose ToString text comes from a callback given at construction.
 */
namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using EnterpriseDT.Net.FtpServer.Utility;

public class FolderConfiguration
	: DynamoBase<FolderConfiguration>
{
	private Func<string> Stringifier { get; set; }
	
	public FolderConfiguration(Func<string> stringifier)
	{
		this.Stringifier = stringifier;
	}

	public override string ToString()
	{
		// The callback runs on every call, so the text is never cached.
		return this.Stringifier();
	}
}
