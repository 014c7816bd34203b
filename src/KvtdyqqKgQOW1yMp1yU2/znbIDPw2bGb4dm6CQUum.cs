using System;

namespace KvtdyqqKgQOW1yMp1yU2
{
	/// <summary>
	/// Receives what happens on an SSH session channel (see kmsdIOqR6ffFVvXVZMji.Receive).
	/// </summary>
	internal interface znbIDPw2bGb4dm6CQUum
	{
		/// <summary>The channel is ready for data.</summary>
		void li1fDegf0vn();

		/// <summary>Data from the client.</summary>
		void o3wfDyp2TbH(byte[] data, int offset, int length);

		/// <summary>The channel has closed.</summary>
		void Vl4fD24YONj();

		/// <summary>Handling the channel's data failed.</summary>
		void zyIfDMRZV2Q(Exception error, string message);
	}
}
