// Stand-in for the Unity Ads service (UnityEngine.Advertisements), which is not rebuilt: no ad is
// fetched or drawn, the service only keeps whether a banner and a full-screen ad are showing.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>Whether a full-screen ad is showing.</summary>
		public static bool isShowing { get; internal set; }

		public static void Show() { isShowing = true; }

		public static class Banner
		{
			public static bool isShowing { get; internal set; }

			public static void Show() { isShowing = true; }
			public static void Hide() { isShowing = false; }
		}
	}
}
