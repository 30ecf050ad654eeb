namespace eV.Events
{
	/// <summary>
	/// Keeps the namespace eV.Events in being: ShipMove names it in a
	/// using, and none of the types it uses belongs in it.
	/// </summary>
	internal static class EventsNamespace
	{
	}
}
