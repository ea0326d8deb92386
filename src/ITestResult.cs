/// <summary>
/// Read-only test outcome: state, message, names, id, success, duration in a double, and stack
/// trace.
/// </summary>
public interface ITestResult
{
	UnityTest.TestResultState ResultState { get; }
	string Message { get; }
	bool Executed { get; }
	string Name { get; }
	string FullName { get; }
	string Id { get; }
	bool IsSuccess { get; }
	double Duration { get; }
	string StackTrace { get; }
}
