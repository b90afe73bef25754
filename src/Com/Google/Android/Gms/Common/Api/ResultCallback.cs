/*
 * Declares a callback that receives one result, typed R, through onResult.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
	public interface ResultCallback<R> where R : Result {
		void onResult (R arg_Result_1);
	}
}
