/*
 * Drives MainThreadDispatcher from a Unity object. Awake initialises both watchdogs and starts a
 * coroutine that calls MainThreadDispatcher.Update about every 5 ms of real time. Update publishes
 * the frame count every frame.
 */
using UnityEngine;
using System.Collections;
using QUADETRA.QUADETRALoom.Internal;

namespace QUADETRA.QUADETRALoom.Internal {
	public class MainThreadDispatchHelper : MonoBehaviour {

		float WaitForSecondsTime = 0.005f;
		
		void Awake () {
			MainThreadWatchdog.Init ();
			UnityActivityWatchdog.Init ();

			StartCoroutine (UpdateMainThreadDispatcher ());
		}

		void Update () {
			MainThreadDispatcher.currentFrame = Time.frameCount; 
		}

		IEnumerator UpdateMainThreadDispatcher () {
			yield return StartCoroutine (WaitForRealSeconds(WaitForSecondsTime));
			MainThreadDispatcher.Update ();
			// Each pass starts a fresh coroutine instead of looping, so the chain runs until this
			// component's coroutines stop.
			StartCoroutine (UpdateMainThreadDispatcher ());
		}
		
		IEnumerator WaitForRealSeconds(float time)
		{
			float start = Time.realtimeSinceStartup;
			// Uses real time, so Time.timeScale has no effect. At least one frame always passes,
			// so the interval is never shorter than one frame.
			while (Time.realtimeSinceStartup < start + time)
			{
				yield return null;
			}
		}
	}
}
