// Stands in for the social log-in and video service that completes the investment screen's social buttons (follow the
// game, watch a video). As the store answers unpaid, a request here never completes: no cash is paid unless a test's own
// call to Complete finishes it.
public static class SocialService
{
	static System.Action g_OnDone;

	public static void Request( System.Action on_done )
	{
		g_OnDone = on_done;
	}

	// The service's answer that the last request was done
	public static void Complete()
	{
		System.Action on_done = g_OnDone;
		g_OnDone = null;
		if( on_done != null )
		{
			on_done();
		}
	}
}
