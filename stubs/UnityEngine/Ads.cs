// Stand-in for Unity Ads and Unity Analytics: an ad is always ready and every ad shown is watched
// to the end (Finished); analytics events are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isShowing { get; private set; }

		public static bool IsReady() { return true; }

		public static void Show(ShowOptions options)
		{
			Console.WriteLine("[Advertisement] ad shown");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName)
		{
			Console.WriteLine("[Analytics] " + customEventName);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.WriteLine("[Analytics] " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
		}
	}
}

// Namespaces the game imports and uses nothing from.
namespace UnityEngine.UI { class Placeholder { } }
namespace UnityEngine.SceneManagement { class Placeholder { } }
namespace Stores { class Placeholder { } }
