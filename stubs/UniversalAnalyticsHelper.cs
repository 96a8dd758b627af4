// Stand-in for the Universal Analytics helper: keeps and prints the hits; nothing is sent.
using System;
using System.Collections.Generic;

public static class UniversalAnalyticsHelper {
	public static readonly List<string> hits = new List<string>();

	public static void Settings(string trackingId, string appName, string appVersion, string appId) { Hit("settings " + trackingId + " " + appName + " " + appVersion + " " + appId); }
	public static void LogPage(string page) { Hit("page " + page); }
	public static void LogEvent(string category, string action, string label, string value) { Hit("event " + category + " " + action + " " + label + " " + value); }

	static void Hit(string hit) {
		hits.Add(hit);
		Console.WriteLine("analytics " + hit);
	}
}
