// Stand-in for Unity Test Tools (IntegrationTest, UnityTest.*): Pass/Fail/Assert record results that tests can read.
using System.Collections.Generic;
using UnityEngine;
using UnityTest;

public static class IntegrationTest
{
	public class Result
	{
		public GameObject gameObject;
		public TestResultState state;
		public string message;
	}

	public static readonly List<Result> Results = new List<Result>();

	public static void Pass(GameObject go)
	{
		Record(go, TestResultState.Success, null);
	}

	public static void Fail(GameObject go)
	{
		Fail(go, null);
	}

	public static void Fail(GameObject go, string reason)
	{
		Record(go, TestResultState.Failure, reason);
	}

	public static void Assert(GameObject go, bool condition)
	{
		Assert(go, condition, null);
	}

	// as Unity Test Tools: a true condition passes the test, a false one fails it
	public static void Assert(GameObject go, bool condition, string message)
	{
		if (condition) Pass(go);
		else Fail(go, message);
	}

	static void Record(GameObject go, TestResultState state, string message)
	{
		Results.Add(new Result { gameObject = go, state = state, message = message });
		Debug.Log("IntegrationTest " + state + ": " + (go != null ? go.name : "") + (message != null ? " " + message : ""));
	}
}

namespace UnityTest
{
	public enum TestResultState { Inconclusive, Success, Failure, Timeout, Ignored }

	public class TestComponent : MonoBehaviour
	{
		public float timeout = 5f;
	}

	public class TestRunner : MonoBehaviour
	{
		public TestComponent currentTest;
	}
}
