/*
 * Thrown when a stored value is missing; the message is the key.
 */
namespace Store
{
	public class EmptyStoreException : System.Exception
	{
		public EmptyStoreException (string message) : base (message)
		{
		}
	}
}
