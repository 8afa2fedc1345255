// Stand-in for the game's Android analytics class (Google Analytics, not rebuilt): it records what was sent.
using System.Collections.Generic;
using UnityEngine;

namespace com.RaldaVan.statistics
{
	public static class GoogleStatistics
	{
		// One readable line a call, e.g. "view Main menu", "event Shop | Buy | Body 1", "event Game | Score | Stage 2 | 1200", "timing Frame timings | 16 | Max frame time | 55 or more fps".
		public static readonly List<string> Sent = new List<string>();

		static GoogleStatistics() { StandIn.OnReset += Sent.Clear; }

		public static void Start(object activity) { Sent.Add("start"); }
		public static void Stop() { Sent.Add("stop"); }
		public static void sendView(string screenName) { Sent.Add("view " + screenName); }
		public static void sendEvent(string category, string action, string label, java.lang.Long value) { Sent.Add("event " + category + " | " + action + " | " + label + (value == null ? "" : " | " + value.value)); }
		public static void sendTiming(string category, long intervalInMilliseconds, string name, string label) { Sent.Add("timing " + category + " | " + intervalInMilliseconds + " | " + name + " | " + label); }
	}
}

namespace java.lang
{
	// Stand-in for java.lang.Long: a boxed long.
	public class Long
	{
		public readonly long value;
		public Long(long value) { this.value = value; }
	}
}
