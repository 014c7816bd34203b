namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// The operations that a permission grants on files and folders. Permission codes store the
/// bits of owner, group and world as hexadecimal numbers, so the values must not change.
/// </summary>
[Flags]
public enum PermissionBits
{
	/// <summary>No permission</summary>
	None = 0x0000,
	/// <summary>Download files</summary>
	FileRead = 0x0001,
	/// <summary>Upload (overwrite) files</summary>
	FileWrite = 0x0002,
	/// <summary>Append to files</summary>
	FileAppend = 0x0004,
	/// <summary>Rename files</summary>
	FileRename = 0x0008,
	/// <summary>Delete files</summary>
	FileDelete = 0x0010,
	/// <summary>Execute files</summary>
	FileExecute = 0x0020,
	/// <summary>List folders</summary>
	DirList = 0x0040,
	/// <summary>Change into folders</summary>
	DirChange = 0x0080,
	/// <summary>Create folders</summary>
	DirCreate = 0x0100,
	/// <summary>Rename folders</summary>
	DirRename = 0x0200,
	/// <summary>Delete folders</summary>
	DirDelete = 0x0400,
	/// <summary>File-name filters don't apply</summary>
	IgnoreFilters = 0x0800,
	/// <summary>All read permissions</summary>
	AllRead = FileRead | DirList,
	/// <summary>All write permissions</summary>
	AllWrite = FileWrite | FileAppend | FileRename | FileDelete | DirCreate | DirRename | DirDelete,
	/// <summary>All execute permissions</summary>
	AllExecute = FileExecute | DirChange,
	/// <summary>Every permission except ignoring filters</summary>
	All = AllRead | AllWrite | AllExecute,
	/// <summary>Read and change folder only</summary>
	ReadOnly = AllRead | DirChange
}
