/*
 * Declares the shared result type, whose outcome getStatus reports as a Status.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Status getStatus ();
	}
}
