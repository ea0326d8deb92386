// Stand-in for FingerGestures 2.x: static gesture events that Raise can fire; no finger is ever down.
using System;
using System.Reflection;
using UnityEngine;

public class FingerGestures
{
	public enum FingerPhase { None, Began, Stationary, Moved, Ended }

	public class Finger
	{
		public int Index;
		public FingerPhase Phase = FingerPhase.None;
	}

	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void LongPressEventHandler(Vector2 fingerPos);
	public delegate void TapEventHandler(Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public static event FingerUpEventHandler OnFingerUp;
	public static event LongPressEventHandler OnLongPress;
	public static event TapEventHandler OnTap;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;
	public static event DragMoveEventHandler OnTwoFingerDragMove;

	const int FINGER_COUNT = 5;
	static FingerGestures s_instance;
	static readonly Finger[] s_fingers = new Finger[FINGER_COUNT];
	static float s_lastTouchTime;

	public static FingerGestures Instance
	{
		get { if (s_instance == null) s_instance = new FingerGestures(); return s_instance; }
	}

	public int MaxFingers { get { return FINGER_COUNT; } }

	// Seconds since the last raised gesture (or since start).
	public float IdleLength { get { return Time.realtimeSinceStartup - s_lastTouchTime; } }

	public static Finger GetFinger(int index)
	{
		if (index < 0 || index >= FINGER_COUNT) return null;
		if (s_fingers[index] == null) s_fingers[index] = new Finger { Index = index };
		return s_fingers[index];
	}

	// Fires the named event (e.g. "OnTap") with its arguments, as a touch would.
	public static void Raise(string eventName, params object[] args)
	{
		s_lastTouchTime = Time.realtimeSinceStartup;
		FieldInfo field = typeof(FingerGestures).GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static);
		Delegate handler = field != null ? field.GetValue(null) as Delegate : null;
		// Gestures reach handlers only through Raise in this stub; the real FingerGestures raises
		// them from touch input.
		if (handler != null) handler.DynamicInvoke(args);
	}
}
