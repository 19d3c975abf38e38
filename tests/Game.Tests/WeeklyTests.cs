using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Scene objects of the menu screens: a script with its references wired before it wakes, its named child objects.
public static class SceneKit
{
	public static GameObject Child(Component c, string name)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(c.transform);
		return g;
	}

	public static T[] Parts<T>(Component c, string name, int n) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => SceneParts.Ui(name + i, c).GetComponent<T>()).ToArray();
	}

	// a scene object: its references wired before it wakes
	public static T Build<T>(string name = null, Action<T> setup = null) where T : Component
	{
		GameObject g = new GameObject(name ?? typeof(T).Name);
		g.SetActive(false);
		T c = SceneParts.Fill(g.AddComponent<T>());
		setup?.Invoke(c);
		g.SetActive(true);
		return c;
	}

	public static string Term(Component c) => c.GetComponent<I2.Loc.Localize>().Term;

	// runs frames until the condition holds (an answer from another thread may take a moment)
	public static void StepUntil(Func<bool> done, int maxMs = 10000)
	{
		DateTime end = DateTime.UtcNow.AddMilliseconds(maxMs);
		while (!done() && DateTime.UtcNow < end)
		{
			EngineHost.Step(1);
			Thread.Sleep(2);
		}
		Assert.True(done());
	}
}

// A time server on this machine: answers every request with the Date it is told.
sealed class DateServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public DateTime date;
	public int requests;
	public readonly string url;

	public DateServer(DateTime date)
	{
		this.date = date;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				Interlocked.Increment(ref requests);
				ctx.Response.Headers.Set("Date", date.ToString("r", CultureInfo.InvariantCulture));
				ctx.Response.Close();
			}
		}
		catch (Exception) { }
	}

	public void Dispose() => listener.Close();
}

public class WeeklyTests : EngineTest, IDisposable
{
	static readonly string defaultUrl = ModifierCfg.dateUrl;

	public WeeklyTests()
	{
		ModifierCfg.currentTempDate = default;
		ModifierCfg.canCheck = false;
	}

	// the date and address are process-wide: later tests start without them
	void IDisposable.Dispose()
	{
		Dispose();
		ModifierCfg.currentTempDate = default;
		ModifierCfg.canCheck = false;
		ModifierCfg.dateUrl = defaultUrl;
	}

	// the weekly challenge screen as the scene holds it, with its four modifier icons and names
	static WeeklyChallengeScene WeeklyScreen()
	{
		WeeklyChallengeScene w = new GameObject("WeeklyChallengeScene").AddComponent<WeeklyChallengeScene>();
		SceneParts.Fill(w);
		w.iconModifier.AddRange(SceneKit.Parts<Animator>(w, "icon", 4));
		w.txtModifier.AddRange(SceneKit.Parts<Text>(w, "txt", 4));
		return w;
	}

	// the game opens (online), the weekly challenge screen is shown; the date comes from the server
	static WeeklyChallengeScene OpenWeekly(string url, bool online = true)
	{
		EngineHost.Reset();
		ModifierCfg.currentTempDate = default;
		ModifierCfg.dateUrl = url;
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		SceneManager.LoadScene("Scene_WeeklyChallenge");
		EngineHost.Step(1);
		Program.Boot();
		return WeeklyScreen();
	}

	static DateTime Utc(int month, int day, int hour) => new DateTime(2025, month, day, hour, 0, 0);

	[Fact]
	public void WeekDateFromTimeServerPicksFourModifiersShowsThemCountsDownAndChangesTheRunsStats()
	{
		using DateServer server = new DateServer(Utc(1, 9, 10)); // Thursday: the week of Wednesday 8 January
		WeeklyChallengeScene w = OpenWeekly(server.url);
		SceneKit.StepUntil(() => ModifierCfg.instance.isGetModifier);
		ModifierCfg m = ModifierCfg.instance;
		Assert.Equal(new DateTime(2025, 1, 8, 10, 0, 0), m.GetCurrentWeekly());
		List<int> picked = m.idxModifierPicked.ToList();
		Assert.Equal(4, picked.Count);
		Assert.Equal(4, picked.Distinct().Count());
		Assert.Equal("+", m.effect[picked[0]]);
		Assert.All(picked.Skip(1), i => Assert.Equal("-", m.effect[i]));
		Assert.InRange(GlobalCfg.instance.heroSelected, 1, 3);
		Assert.True(w.panelOnline.activeSelf);
		Assert.False(w.panelOffline.activeSelf);
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal("modifier" + (picked[i] + 1), SceneKit.Term(w.txtModifier[i]));
			Assert.True(w.iconModifier[i].GetCurrentAnimatorStateInfo(0).IsName("Modifier" + m.kategori[picked[i]] + (i == 0 ? "P" : "N")));
		}

		// the countdown to Monday 13 January 00:00
		EngineHost.RunSeconds(1.1f);
		Assert.True(m.isChallengeActive);
		Assert.Equal((3, 13, 59), (m.endDays, m.endHours, m.endMinutes));
		Assert.Equal("EndsIn", SceneKit.Term(w.dateEnds));
		Assert.True(w.panelModifier.activeSelf);
		Assert.False(w.panelChallengeEnd.activeSelf);

		// the run starts: weekly mode on this week's board, the stats the picked modifiers name are set
		HomeManager home = SceneKit.Build<HomeManager>(null, h => h.gameObject.AddComponent<DurationObj>());
		EngineHost.Step(1);
		Assert.Equal(8, GameCfg.instance.totChunkPerLevel);
		home.StartCoroutine(home.ChangeSceneToGame());
		Assert.True(GlobalCfg.instance.isWeeklyChallenge);
		Assert.Equal("Weekly 080125", LeaderboardCfg.instance.showingMode);
		// this week's four are ModifierCSV's rows 1, 16, 9 and 11
		Assert.Equal(new List<int> { 0, 15, 8, 10 }, picked);
		Assert.Equal(-0.25f, GameCfg.instance.addMinionDmg);
		Assert.Equal(0.55f, GameCfg.instance.subEnergyWeapon);
		Assert.Equal(0.5f, GameCfg.instance.addTrapsDmg);
		Assert.Equal(9, GameCfg.instance.totChunkPerLevel);
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);

		// another day of the same week: the same four; the week has ended on Monday: the wait for the next one
		server.date = Utc(1, 13, 10);
		w = OpenWeekly(server.url);
		SceneKit.StepUntil(() => ModifierCfg.instance.isGetModifier);
		Assert.Equal(picked, ModifierCfg.instance.idxModifierPicked);
		EngineHost.RunSeconds(1.1f);
		Assert.False(ModifierCfg.instance.isChallengeActive);
		Assert.Equal((1, 13, 59), (ModifierCfg.instance.endDays, ModifierCfg.instance.endHours, ModifierCfg.instance.endMinutes));
		Assert.Equal("StartIn", SceneKit.Term(w.dateEnds));
		Assert.True(w.panelChallengeEnd.activeSelf);
		Assert.False(w.panelModifier.activeSelf);
	}

	[Fact]
	public void OfflineShowsTheOfflinePanelAndAFailedFetchIsRetriedEveryThreeSeconds()
	{
		using DateServer server = new DateServer(Utc(1, 9, 10));
		WeeklyChallengeScene w = OpenWeekly(server.url, online: false);
		EngineHost.RunSeconds(3.5f);
		Assert.True(w.panelOffline.activeSelf);
		Assert.False(w.panelOnline.activeSelf);
		Assert.False(ModifierCfg.instance.isGetModifier);
		Assert.Equal(0, server.requests);

		// online, but no server answers the first ask: nothing picked until a later ask (every 3 s) gets the date
		string down;
		using (DateServer none = new DateServer(Utc(1, 9, 10))) down = none.url;
		w = OpenWeekly(down);
		SceneKit.StepUntil(() => ModifierCfg.canCheck);
		EngineHost.Step(5);
		Assert.False(ModifierCfg.instance.isGetModifier);
		ModifierCfg.dateUrl = server.url;
		SceneKit.StepUntil(() => ModifierCfg.instance.isGetModifier);
		Assert.Equal(1, server.requests);
		Assert.True(w.panelOnline.activeSelf);
		Assert.Equal(4, ModifierCfg.instance.idxModifierPicked.Count);
	}

	[Fact]
	public void EachWeekPicksOnePositiveOneHardAndTwoDifferentEasyModifiersNoneAgainstThePositive()
	{
		for (DateTime week = new DateTime(2025, 1, 1); week.Year == 2025; week = week.AddDays(7))
		{
			EngineHost.Reset();
			Program.Boot();
			ModifierCfg m = ModifierCfg.instance;
			int[] high = m.idxModifierNegativeHigh.ToArray(), low = m.idxModifierNegativeLow.ToArray();
			m.currentWeekly = week;
			m.PickModifier();
			List<int> p = m.idxModifierPicked;
			Assert.Equal(4, p.Count);
			Assert.Equal(4, p.Distinct().Count());
			Assert.Contains(p[0], m.idxModifierPositive);
			Assert.Contains(p[1], high);
			Assert.All(p.Skip(2), i => Assert.Contains(i, low));
			Assert.All(p.Skip(1), i => Assert.DoesNotContain(m.idModifier[p[0]].ToString(), m.anti[i].Split(',')));
		}
	}
}
