namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// Receives the events of the types its subscriber listens to.
	/// </summary>
	public interface IEventerHandler {
		void HandleEventer(IEventer eventer);
	}
}
