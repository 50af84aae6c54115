using System.Diagnostics; 

/// <summary>
/// Debug timer to check performance of C# functions
/// </summary>
public static class DebugTimer{

	private static Stopwatch timer;

	/// <summary>
	/// Start timer
	/// </summary>
	public static void startTimer(){
		// A new Stopwatch is made on each call, so Elapsed covers only the latest start-to-stop
		// span. stopTimer needs startTimer to have run first.
		timer = new Stopwatch(); 
        timer.Start();
	}

	/// <summary>
	/// Stop timer and debug print the elapsed
	/// </summary>
	public static void stopTimer(){
		timer.Stop(); 
		CommonAPI.debug("time elapsed: " + timer.Elapsed);
	}
}
