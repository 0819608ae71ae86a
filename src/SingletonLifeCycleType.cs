/// <summary>
/// Singleton lifetime: LiveForever is 0 and LiveSceneOnly is 1.
/// </summary>
public enum SingletonLifeCycleType
{
	LiveForever,
	LiveSceneOnly
}
