using UnityEngine;
using Xunit;

public class DurationObjTests : EngineTest
{
	[Fact]
	public void NamedTimerRunsForItsTimeThenEndsOnce()
	{
		DurationObj dur = new GameObject("Timers").AddComponent<DurationObj>();
		dur.AddDuration("perSecond", 1f);
		EngineHost.Step(30);
		Assert.True(dur.IsRunning("perSecond"));
		Assert.False(dur.OnEnded("perSecond"));

		EngineHost.RunSeconds(0.6f);
		Assert.False(dur.IsRunning("perSecond"));
		Assert.True(dur.OnEnded("perSecond"));
		Assert.False(dur.OnEnded("perSecond"));

		dur.RestartDuration("perSecond");
		Assert.True(dur.IsRunning("perSecond"));
	}
}
