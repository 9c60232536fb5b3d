using UnityEngine;

namespace QUADETRA.QUADETRALogger {

    /** Formats messages with LoggerStyler and sends them to the Android log on Android, to the console elsewhere. */
    public static class Logger {

        /** The kind of a message, handed to LoggerStyler. */
        public enum Type { Default, Cockpit }

        private static ILogger androidLogger = null;
        private static ILogger editorLogger = null;

        public static void e (object msg) {

            e(Type.Default, msg);
        }

        public static void e (Type type, object msg) {

            GetLogger().e(LoggerStyler.FormatMessage(type, msg));
        }

        /// <summary>
        /// The platform is checked on every message; each logger is made on first use and kept.
        /// </summary>
        private static ILogger GetLogger () {

            if (Application.platform == RuntimePlatform.Android) {

                if (androidLogger == null) {

                    androidLogger = new AndroidLogger();
                }
                return androidLogger;
            }

            if (editorLogger == null) {

                editorLogger = new EditorLogger();
            }
            return editorLogger;
        }
    }
}
