// Stand-in for the phone's native side (ad network, store rating, score service and leaderboard,
// share sheet, in-app store, quitting the app): not the real one. It prints each request and keeps
// it for tests. A purchase answers "false", unpaid; only a test's own call may set another answer.
using System;
using System.Collections.Generic;

public static class NativeSide
{
	public static readonly List<string> Requests = new List<string>();
	public static string PurchaseAnswer = "false";

	public static string Send(string requestType, string requestedId)
	{
		Console.WriteLine("native: " + requestType + " " + requestedId);
		Requests.Add(requestType + " " + requestedId);
		if (requestType == "ApplicationQuit") UnityEngine.Application.Quit();
		return requestType == "InAppNonConsumable" ? PurchaseAnswer : "";
	}
}
