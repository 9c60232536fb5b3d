namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// An event sent through the bus. Its type picks the subscribers that receive it.
	/// </summary>
	public interface IEventer {
		EventerType Type { get; }
	}
}
