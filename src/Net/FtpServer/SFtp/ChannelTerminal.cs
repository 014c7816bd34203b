using System.Collections.Generic;
using System.Text;
using EnterpriseDT.Net.FtpServer.SFtp;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// A line terminal over an SSH channel: writes text and cursor movements (VT100, through
	/// <see cref="Terminal"/>) and turns the client's keystrokes into key codes (characters, or
	/// Terminal's codes above 1000 for control keys and arrows).
	/// </summary>
	internal class ChannelTerminal
	{
		private SSHServerChannel channel;
		private Terminal terminal;
		private Decoder decoder = Encoding.UTF8.GetDecoder();
		private Queue<char> input = new Queue<char>();
		private int escapeLength;

		internal ChannelTerminal(SSHServerChannel channel, string term, int columns, int rows)
		{
			this.channel = channel;
			terminal = new Terminal(term);
			escapeLength = terminal.GetAtomicSequenceLength();
		}

		/// <summary>
		/// Sets how many characters after ESC make up one key's escape sequence.
		/// </summary>
		internal void SetEscapeSequenceLength(int length)
		{
			escapeLength = length;
		}

		internal void Write(string text)
		{
			channel.Write(Encoding.UTF8.GetBytes(text));
		}

		internal void Write(char c)
		{
			Write(c.ToString());
		}

		/// <summary>The terminal's line end.</summary>
		internal string GetNewLine()
		{
			return "\r\n";
		}

		/// <summary>
		/// Takes the client's bytes; true if there are keys to read.
		/// </summary>
		internal bool AddInput(byte[] data, int offset, int length)
		{
			char[] chars = new char[decoder.GetCharCount(data, offset, length)];
			decoder.GetChars(data, offset, length, chars, 0);
			foreach (char c in chars)
				input.Enqueue(c);
			return input.Count > 0;
		}

		/// <summary>
		/// The next key, or -1 if none is waiting. An escape sequence whose end has not come yet
		/// stays waiting.
		/// </summary>
		internal int Read()
		{
			if (input.Count == 0)
				return -1;
			int key = terminal.TranslateControlCharacter(input.Peek());
			if (key != 1200)
			{
				input.Dequeue();
				return key;
			}
			if (input.Count <= escapeLength)
				return -1;
			input.Dequeue();
			int[] sequence = new int[escapeLength];
			for (int i = 0; i < escapeLength; i++)
				sequence[i] = input.Dequeue();
			return terminal.TranslateEscapeSequence(sequence);
		}

		/// <summary>Rings the bell.</summary>
		internal void Bell()
		{
			Write("\a");
		}

		/// <summary>Moves the cursor left.</summary>
		internal void CursorLeft(int count)
		{
			if (count > 0)
				channel.Write(terminal.GetCursorMoveSequence(1004, count));
		}

		/// <summary>Moves the cursor right.</summary>
		internal void CursorRight(int count)
		{
			if (count > 0)
				channel.Write(terminal.GetCursorMoveSequence(1003, count));
		}

		/// <summary>Erases to the end of the line.</summary>
		internal void EraseToEndOfLine()
		{
			channel.Write(terminal.GetEraseSequence(1100));
		}
	}
}
