/*
 * Declares plain enums, a delegate taking a YandexAppMetricaConfig and a push interface, spread
 * over global and named namespaces; none hold state or logic.
 */
namespace YMMJSONUtils
{
  public enum JObjectKind
	{
		Object,
		Array,
		String,
		Number,
		Boolean,
		Null
	}
  public enum FloatSize
	{
		Double,
		Single
	}
}
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
public enum YandexAppMetricaRequestDeviceIDError
{
	UNKNOWN,
	NETWORK,
	INVALID_RESPONSE
}
public delegate void ConfigUpdateHandler (YandexAppMetricaConfig config);
public interface IYandexMetricaPush
{
	void Initialize ();
	/// <summary>
	/// Token is read-only here; nothing in this interface ties its value to calling Initialize
	/// first.
	/// </summary>
	string Token {
		get;
	}
}
namespace UnityEngine.AI
{
	public enum CollectObjects
	{
		All,
		Volume,
		Children
	}
}
