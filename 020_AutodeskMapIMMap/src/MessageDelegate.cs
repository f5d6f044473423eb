/*
 * Callback signature for passing a single text message to a sink.
 */
namespace Autodesk.Map.IM.Map
{
	internal delegate void MessageDelegate(string message);
}
