/// <summary>
/// Callback that delivers an int result together with a success flag.
/// </summary>
public delegate void ServerIntDelegate(int intValue, bool success);
