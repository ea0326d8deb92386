using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Unity's life cycle, frame loop and coroutines as the game's own classes rely on them.
public class EngineTests
{
	public EngineTests() { EngineLoop.Reset(); }

	[Fact]
	public void FirstSingletonWinsAndDuplicateObjectIsDestroyed()
	{
		var first = new GameObject("root").AddComponent<SystemRoot>();
		var dup = new GameObject("dup");
		dup.AddComponent<SystemRoot>();
		Assert.Same(first, SystemRoot.Instance);
		EngineLoop.Step();
		Assert.True(dup == null);
		Assert.Same(first, SystemRoot.Instance);
		Object.Destroy(first.gameObject);
		EngineLoop.Step();
		Assert.Null(SystemRoot.Instance);
	}

	[Fact]
	public void FaderRunsOnUnscaledTimeAndReportsItsEnd()
	{
		var go = new GameObject("panel");
		var widget = go.AddComponent<UIWidget>();
		widget.alpha = 1f;
		var fader = go.AddComponent<UIComponentFader>();
		UIComponentFader.DIRECTION? ended = null;
		fader.eventFadeEnd += dir => ended = dir;
		Time.timeScale = 0f;
		fader.StartFade(UIComponentFader.DIRECTION.OUT, 0.5f);
		EngineLoop.Run(3);
		Assert.True(fader.IsFading);
		Assert.InRange(widget.alpha, 0.01f, 0.99f);
		Assert.True(EngineLoop.RunUntil(() => ended != null, 60));
		Assert.Equal(UIComponentFader.DIRECTION.OUT, ended);
		Assert.Equal(UIComponentFader.STATE.OUT, fader.CurrentState);
		Assert.Equal(0f, widget.alpha);
	}
}
