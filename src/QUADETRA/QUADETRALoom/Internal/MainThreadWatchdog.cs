using System.Threading;

namespace QUADETRA.QUADETRALoom.Internal {
	public static class MainThreadWatchdog {
		/// <summary>
		/// The thread that called Init, the engine's main thread.
		/// </summary>
		public static Thread MainThread { get; private set; }

		public static void Init() {
			MainThread = Thread.CurrentThread;
		}
	}
}
