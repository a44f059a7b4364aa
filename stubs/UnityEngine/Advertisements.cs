// Stand-in di Unity Ads (UnityEngine.Advertisements), il servizio di pubblicità: la pubblicità è sempre
// pronta, Show scrive nel log che è stata mostrata e la rewarded riporta Finished.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool IsReady() { return true; }
		public static bool IsReady(string placementId) { return true; }

		public static void Show() { Debug.Log("Ad shown"); }

		public static void Show(string placementId, ShowOptions showOptions) {
			Debug.Log("Ad shown: " + placementId);
			showOptions.resultCallback(ShowResult.Finished);
		}
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public enum ShowResult { Failed, Skipped, Finished }
}
