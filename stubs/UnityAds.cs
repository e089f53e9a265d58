// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not here: it reaches
// no network, prints what it would show, and hands a shown video's result to resultCallback.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Console.WriteLine("Unity Ads: started for " + gameId + (testMode ? " in test mode" : ""));
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("Unity Ads: shown " + placementId);
			showOptions.resultCallback(ShowResult.Finished);
		}

		public static void SetMetaData(MetaData metaData)
		{
			Console.WriteLine("Unity Ads: " + metaData.category + " " + metaData.values);
		}
	}

	public class MetaData
	{
		internal string category, values = "";

		public MetaData(string category)
		{
			this.category = category;
		}

		public void Set(string key, object value)
		{
			values += key + "=" + value + " ";
		}
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public enum ShowResult { Failed, Skipped, Finished }
}
