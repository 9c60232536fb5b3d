using System;
using System.Collections.Generic;

namespace QUADETRA.QUADETRALoom.Internal {
	/// <summary>
	/// Work queued from any thread, run on the main thread when MainThreadDispatchHelper pumps
	/// Update.
	/// </summary>
	public static class MainThreadDispatcher {
		/// <summary>
		/// The engine's frame number, set every frame by MainThreadDispatchHelper.
		/// </summary>
		public static int currentFrame;

		private static readonly Queue<Action> queue = new Queue<Action>();

		public static void Enqueue(Action action) {
			lock (queue) {
				queue.Enqueue(action);
			}
		}

		/// <summary>
		/// Runs the work queued so far, in order. Work queued while it runs waits for the next
		/// Update.
		/// </summary>
		public static void Update() {
			Action[] work;
			lock (queue) {
				work = queue.ToArray();
				queue.Clear();
			}
			foreach (Action action in work) {
				action();
			}
		}
	}
}
