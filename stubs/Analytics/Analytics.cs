// Stands in for the analytics service the game reports custom events to (telemetry is not sent here).
public static class Analytics
{
	public static void CustomEvent(string name)
	{
	}

	public static void CustomEvent(string name, int value)
	{
	}
}
