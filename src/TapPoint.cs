/*
 * Shows touch feedback with two particle effects, a tap burst and a trail, placed under this
 * object at the finger position reported by the gesture events at index 0. Awake spawns both
 * effects from prefabs, stops them and hooks the handlers. A tap restarts the burst. A long press
 * or drag start restarts the trail, drag moves carry it along, and finger-up or drag-end stops it.
 * Update steps both systems by a fixed frame time chosen from the target frame rate.
 */
using UnityEngine;

public class TapPoint : MonoBehaviour
{
	[SerializeField]
	private GameObject m_tap_prefab;

	[SerializeField]
	private GameObject m_trail_prefab;

	private ParticleSystem m_tap;
	private ParticleSystem m_trail;

	private float m_simulate_time_60fps = 1.0f / 60.0f;
	private float m_simulate_time_30fps = 1.0f / 30.0f;

	void Awake()
	{
		GameObject tap_obj = (GameObject)Instantiate(m_tap_prefab);
		UIManager.SetParent(tap_obj.transform, transform);
		m_tap = tap_obj.GetComponent<ParticleSystem>();
		m_tap.Stop();

		GameObject trail_obj = (GameObject)Instantiate(m_trail_prefab);
		UIManager.SetParent(trail_obj.transform, transform);
		m_trail = trail_obj.GetComponent<ParticleSystem>();
		m_trail.Stop();

		// Handlers are attached only if the gesture singleton exists at this point, and OnDestroy
		// makes the same check before detaching them.
		if(SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[0].OnTap += OnTap;
			FingerGestureHandler.Events[0].OnLongPress += OnLongPress;
			FingerGestureHandler.Events[0].OnFingerUp += OnFingerUp;
			FingerGestureHandler.Events[0].OnDragBegin += OnDragBegin;
			FingerGestureHandler.Events[0].OnDragMove += OnDragMove;
			FingerGestureHandler.Events[0].OnDragEnd += OnDragEnd;
		}
	}

	void OnDestroy()
	{
		if (SingletonBase<FingerGestureHandler>.Instance != null)
		{
			FingerGestureHandler.Events[0].OnTap -= OnTap;
			FingerGestureHandler.Events[0].OnLongPress -= OnLongPress;
			FingerGestureHandler.Events[0].OnFingerUp -= OnFingerUp;
			FingerGestureHandler.Events[0].OnDragBegin -= OnDragBegin;
			FingerGestureHandler.Events[0].OnDragMove -= OnDragMove;
			FingerGestureHandler.Events[0].OnDragEnd -= OnDragEnd;
		}
	}

	void Update()
	{
		// Advances the particles by a fixed interval instead of the real frame time, without
		// restarting, so the effect moves the same amount every frame.
		m_tap.Simulate(GetSimulateTime(), true, false);
		m_trail.Simulate(GetSimulateTime(), true, false);
	}

	public void OnTap(Vector2 fingerPos)
	{
		m_tap.transform.localPosition = FingerToTransformPoint(fingerPos);
		// Passing restart as true resets the burst so it plays again from its start at the new
		// position.
		m_tap.Simulate(GetSimulateTime(), true, true);
	}

	void OnLongPress(Vector2 fingerPos)
	{
		PlayTrail(fingerPos);
	}

	void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		StopTrail();
	}

	void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		PlayTrail(fingerPos);
	}

	void OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		m_trail.transform.localPosition = FingerToTransformPoint(fingerPos);
	}

	void OnDragEnd(Vector2 fingerPos)
	{
		StopTrail();
	}

	void PlayTrail(Vector2 fingerPos)
	{
		m_trail.transform.localPosition = FingerToTransformPoint(fingerPos);
		m_trail.Simulate(GetSimulateTime(), true, true);
	}

	void StopTrail()
	{
		m_trail.Stop();
	}

	Vector2 FingerToTransformPoint(Vector2 fingerPos)
	{
		// The screen position goes to world space through the UI camera, then into this object's
		// local space, which is the space both effects are parented in.
		Vector2 worldPos = UICamera.mainCamera.ScreenToWorldPoint(fingerPos);
		return transform.InverseTransformPoint(worldPos);
	}

	float GetSimulateTime()
	{
		// Only 30 selects the longer step; any other rate, including an unset one, falls through
		// to the 60 fps step.
		switch (Application.targetFrameRate)
		{
			case 60:
				return m_simulate_time_60fps;
			case 30:
				return m_simulate_time_30fps;
		}

		return m_simulate_time_60fps;
	}
}
