// A stand-in for the Unity engine's ad service: no ad is shown. An ad is always ready, and Show
// reports Skipped unless a test's own call sets result to another value.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Skipped;

		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			if (options.resultCallback != null) options.resultCallback(result);
		}
	}
}
