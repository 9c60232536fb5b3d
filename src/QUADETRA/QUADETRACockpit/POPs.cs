namespace QUADETRA.QUADETRACockpit {
	/// <summary>
	/// Ad placements.
	/// </summary>
	public enum POPs {
		G
	}
}
