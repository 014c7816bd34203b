using System;
using EnterpriseDT.Mirror;
using EnterpriseDT.Net.Ftp.Tasks;

namespace EnterpriseDT.Net.Ftp.Transfer {

	/// <summary>
	/// An IAsyncResult with a TransferActivityTask object for reading/writing.
	/// </summary>
	internal class AsyncResultTAT : AsyncResult {

	    /// <summary>
	    /// Adds only a TransferActivityTask slot, null until set. All completion behaviour comes
	    /// from AsyncResult.
	    /// </summary>
	    private TransferActivityTask task;

		internal AsyncResultTAT(AsyncCallback callback, 
                         object data, object lockHolder)
          : base(callback, data, lockHolder) {
    }


    /// <summary>
    /// Retrieves the TransferActivityTask for this IAsyncResult.
    /// </summary>
    public TransferActivityTask TAT {
        get {
            return task;
        }
		set {
			task = value;
		}
    }
  }

}
