using Plugin;
using UnityEngine;
using Xunit;

public class AnalyticsTests : Scene
{
	private T StartAnalytics<T>(bool actived) where T : Component, IAnalytics
	{
		GameObject go = new GameObject("Analytics");
		// Inactive, so the actived field is set before Start runs. Reflection is used because the
		// field is on each T, not on IAnalytics.
		go.SetActive(false);
		T analytics = go.AddComponent<T>();
		typeof(T).GetField("actived").SetValue(analytics, actived);
		Start(go);
		analytics.sendEvent("Level");
		analytics.sendEvent("Level", "Start");
		return analytics;
	}

	[Fact]
	public void FlurryLogsTheInitialViewAndBothEventForms()
	{
		StartAnalytics<AnalyticsFlurry>(true);
		Assert.Contains("FlurryAgent.init > xxxxxxxxxxxxx", Log);
		Assert.Contains("FlurryAgent.logEvent > Home Screen", Log);
		// The newline tells the bare event apart from the form with parameters. "\r" is dropped so
		// Windows line ends still match.
		Assert.Contains("FlurryAgent.logEvent > Level\n", Log.Replace("\r", ""));
		Assert.Contains("FlurryAgent.logEvent > Level {action=Start}", Log);
	}

	[Fact]
	public void GoogleSendsTheInitialScreenAndBothEventForms()
	{
		StartAnalytics<AnalyticsGoogle>(true);
		Assert.Contains("Tracker.send > XX-nnnnnnnn-nn screen=Home Screen &t=screenview", Log);
		Assert.Contains("Tracker.send > XX-nnnnnnnn-nn screen=Level &t=screenview", Log);
		Assert.Contains("&t=event &ec=Level &ea=Start", Log);
	}

	[Fact]
	public void InactiveAnalyticsSendNoInitialViewButStillSendEvents()
	{
		StartAnalytics<AnalyticsFlurry>(false);
		StartAnalytics<AnalyticsGoogle>(false);
		// Only the initial "Home Screen" view depends on actived; events are sent either way.
		Assert.DoesNotContain("Home Screen", Log);
		Assert.Contains("FlurryAgent.logEvent > Level {action=Start}", Log);
		Assert.Contains("&t=event &ec=Level &ea=Start", Log);
	}
}
