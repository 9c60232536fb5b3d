using QUADETRA.QUADETRAUtils;

namespace QUADETRA.QUADETRALogger {

    /** Logger settings. AndroidLogTag is the tag of every line sent to the Android log. */
    public class LoggerSettings : SettingsObject<LoggerSettings> {

        public string AndroidLogTag = "QUADETRA";
    }
}
