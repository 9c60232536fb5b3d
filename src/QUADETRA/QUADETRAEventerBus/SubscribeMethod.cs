namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// The lifecycle message on which a controller subscribes.
	/// </summary>
	public enum SubscribeMethod {
		Awake, OnEnable, Start
	}
}
