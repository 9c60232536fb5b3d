using UnityEngine;

namespace QUADETRA.QUADETRALogger {

    /** Inherits from **ILogger**, this class sends the messages to the unity editor console. */
    public class EditorLogger : ILogger {

        /// <summary>
        /// Verbose, debug and info all go to Debug.Log, so the console cannot tell them apart.
        /// </summary>
        public void v(object msg) {

            Debug.Log(msg);
        }

        public void d(object msg) {

            Debug.Log(msg);
        }

        public void i(object msg) {

            Debug.Log(msg);
        }

        public void w(object msg) {

            Debug.LogWarning(msg);
        }

        public void e(object msg) {

            Debug.LogError(msg);
        }
    }
}
