/*
 * Forwards log messages to Android's android.util.Log through Unity's Java bridge, with one method
 * per level. Each call opens a handle to the Java class and calls the matching static method with
 * a shared tag and the message text. It then disposes the handle.
 */
using UnityEngine;

namespace QUADETRA.QUADETRALogger {

    /** Inherits from **ILogger**, this class sends the messages to the Android log. */
    internal class AndroidLogger : ILogger {

        /// <summary>
        /// Read once when the logger is constructed, so a later change to the settings tag does not
        /// reach existing instances.
        /// </summary>
        private string UnityAndroidTag = QUADETRAUtils.SettingsObject<LoggerSettings>.Instance.AndroidLogTag;

        public void v(object msg) {

            // The using block releases the Java class reference after every call, so no handle is
            // kept between log calls.
            using (AndroidJavaClass javaClass = new AndroidJavaClass("android.util.Log")) {
                // Any object is logged as its text; a null message stays null.
                javaClass.CallStatic<int>("v", UnityAndroidTag, msg?.ToString());
            }
        }

        public void d(object msg) {

            using (AndroidJavaClass javaClass = new AndroidJavaClass("android.util.Log")) {
                // The int that Log returns is ignored.
                javaClass.CallStatic<int>("d", UnityAndroidTag, msg?.ToString());
            }
        }

        public void i(object msg) {

            using (AndroidJavaClass javaClass = new AndroidJavaClass("android.util.Log")) {
                javaClass.CallStatic<int>("i", UnityAndroidTag, msg?.ToString());
            }
        }

        public void w(object msg) {

            using (AndroidJavaClass javaClass = new AndroidJavaClass("android.util.Log")) {
                javaClass.CallStatic<int>("w", UnityAndroidTag, msg?.ToString());
            }
        }

        public void e(object msg) {

            using (AndroidJavaClass javaClass = new AndroidJavaClass("android.util.Log")) {
                javaClass.CallStatic<int>("e", UnityAndroidTag, msg?.ToString());
            }
        }
    }
}
