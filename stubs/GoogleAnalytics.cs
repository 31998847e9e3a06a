// Stand-in for the Google Analytics plug-in: no analytics service; each screen hit is kept and
// logged.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Instance = new GoogleAnalytics ();
	public readonly List<string> Hits = new List<string> ();

	public void LogScreen (string title)
	{
		Hits.Add (title);
		Debug.Log ("Analytics: " + title);
	}
}
