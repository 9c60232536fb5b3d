namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// The lifecycle message on which a controller unsubscribes. OnDisable is the default.
	/// </summary>
	public enum UnsubscribeMethod {
		OnDisable, OnDestroy
	}
}
