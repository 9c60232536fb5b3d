namespace QUADETRA.QUADETRALoom.Internal {
	public static class UnityActivityWatchdog {
		/// <summary>
		/// True once Init has run, that is once the engine runs the dispatch helper.
		/// </summary>
		public static bool IsUnityRunning { get; private set; }

		public static void Init() {
			IsUnityRunning = true;
		}
	}
}
