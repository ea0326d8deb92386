/*
 * Checks the engine behaviour the game's classes depend on: object life cycle, frame stepping,
 * unscaled time and reparenting. The first test covers a singleton keeping its first instance and
 * losing a later duplicate, the second a fader running while time is stopped, and the third an
 * arrow placed beside a target under a scaled, moved parent. The assembly attribute turns off
 * parallel test runs for the whole assembly.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Unity's life cycle, frame loop and coroutines as the game's own classes rely on them.
public class EngineTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a reset loop.
	/// </summary>
	public EngineTests() { EngineLoop.Reset(); }

	[Fact]
	public void FirstSingletonWinsAndDuplicateObjectIsDestroyed()
	{
		var first = new GameObject("root").AddComponent<SystemRoot>();
		var dup = new GameObject("dup");
		dup.AddComponent<SystemRoot>();
		Assert.Same(first, SystemRoot.Instance);
		// The duplicate is only gone after a frame has run.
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
		// With time scale zero, the fade can only advance on unscaled time.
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

	[Fact]
	public void TutorialArrowTakesTargetsLocalOffsetThroughItsParents()
	{
		var panel = new GameObject("panel");
		panel.transform.position = new Vector3(10f, 0f, 0f);
		panel.transform.localScale = new Vector3(2f, 2f, 2f);
		var target = new GameObject("button");
		target.transform.parent = panel.transform;
		target.transform.localPosition = new Vector3(1f, 0f, 0f);
		target.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		var go = new GameObject("arrow");
		new GameObject("sprite").AddComponent<UISprite>().transform.parent = go.transform;
		go.AddComponent<UIPanel>();
		var arrow = go.AddComponent<PointingArrow>();
		// The button sits at x = 10 + 2·1 = 12, and its local up points along -x after the 90°
		// turn, so the offset of 3 puts the arrow at 12 − 3 = 9.
		arrow.SetTarget(target, new Vector3(0f, 3f, 0f));
		Assert.Same(panel.transform, arrow.transform.parent);
		// Reparenting keeps the world scale, so the button's own scale is 0.5 under the panel's 2.
		Assert.True((arrow.transform.position - new Vector3(9f, 0f, 0f)).magnitude < 1e-4f);
		// Under the panel's scale of 2 at x = 10, a world x of 9 is a local x of (9 − 10) / 2 =
		// −0.5.
		Assert.True((arrow.transform.localPosition - new Vector3(-0.5f, 0f, 0f)).magnitude < 1e-4f);
	}
}
