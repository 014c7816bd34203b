/*
 * Tests dispatch and parsing helpers on their own, with no server running. The dispatcher
 * singleton maps command names to processor types. FTPPath.Resolve normalises a path against a
 * working directory, and SITECommandProcessor.SplitArguments breaks a SITE line into words.
 */
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Ftp;
using EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers;
using EnterpriseDT.Net.FtpServer.Util;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// FTP command dispatch by alias, path resolution and SITE arguments, without a server.
	/// </summary>
	public class FtpCommandDispatcherTests
	{
		[Theory]
		[InlineData("CLNT", typeof(CLNTCommandProcessor))]
		[InlineData("csid", typeof(CSIDCommandProcessor))]
		[InlineData("Cwd", typeof(CWDCommandProcessor))]
		[InlineData("MKD", typeof(MKDCommandProcessor))]
		[InlineData("PBSZ", typeof(PBSZCommandProcessor))]
		[InlineData("SYST", typeof(SYSTCommandProcessor))]
		[InlineData("USER", typeof(USERCommandProcessor))]
		[InlineData("PASS", typeof(PASSCommandProcessor))]
		[InlineData("QUIT", typeof(QUITCommandProcessor))]
		[InlineData("AUTH", typeof(AUTHCommandProcessor))]
		[InlineData("SITE", typeof(SITECommandProcessor))]
		public void EachAliasFindsItsProcessor(string command, System.Type processorType)
		{
			// The rows "csid" and "Cwd" show that the lookup ignores case.
			CommandProcessor processor = FTPCommandDispatcher.Instance.GetProcessor(command);
			Assert.NotNull(processor);
			Assert.IsType(processorType, processor);
		}

		/// <summary>
		/// Traces: "/x/./y/" is absolute, so the cwd is ignored, "." is dropped and the trailing
		/// slash goes, giving "/x/y"; ".." never climbs above "/", so "/" with "../../a" gives
		/// "/a".
		/// </summary>
		[Theory]
		[InlineData("/home/u", "docs", "/home/u/docs")]
		[InlineData("/home/u", "/x/./y/", "/x/y")]
		[InlineData("/home/u", "../..", "/")]
		[InlineData("/", "../../a", "/a")]
		public void PathsResolveFromTheWorkingDirectory(string cwd, string path, string expected)
		{
			Assert.Equal(expected, FTPPath.Resolve(cwd, path));
		}

		[Fact]
		public void SiteArgumentsSplitAtSpacesAndKeepQuotedWords()
		{
			// The double space before "10" yields no empty word, and the quoted name becomes one
			// word without its quotes.
			List<string> words = SITECommandProcessor.SplitArguments("XCRC \"my file.txt\" 0  10");
			Assert.Equal(new[] { "XCRC", "my file.txt", "0", "10" }, words);
		}
	}
}
