using utils;

/// <summary>
/// A GET command to the game server. DoIt sends GetUrl through Net; the answer lands in Payload
/// (null on failure) and Success, then OnComplete runs.
/// </summary>
abstract class NetGetCommand
{
	private const int MaxRetries = 3;

	private int _retries;

	protected JSONNode Payload;

	protected bool Success;

	/// <summary>
	/// A failed request is sent again, up to MaxRetries times, before OnComplete sees the failure.
	/// </summary>
	protected bool Repeat;

	public void DoIt()
	{
		Net.Request(GetUrl(), OnResult, "");
	}

	protected abstract string GetUrl();

	protected virtual void OnComplete()
	{
	}

	private void OnResult(JSONNode data)
	{
		Payload = data;
		Success = data != null;
		if (!Success && Repeat && _retries < MaxRetries)
		{
			_retries++;
			DoIt();
			return;
		}
		OnComplete();
	}
}
