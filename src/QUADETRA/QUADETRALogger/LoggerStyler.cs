using System.Collections.Generic;

namespace QUADETRA.QUADETRALogger {

    /** This class defines the style of the messages. */
    public class LoggerStyler {

        /** This enum contains the color constants. Used to style the message color. */
        public enum Color { DEFAULT, BLACK, BLUE, BROWN, CYAN, DARK_BLUE, GREEN, GREY, LIGHT_BLUE, LIME, MAGENTA, MAROON, NAVY, OLIVE, ORANGE, PURPLE, RED, SILVER, TEAL, WHITE, YELLOW };

        /** This enum contains the size constants. Used to style the message size. */
        public enum Size { DEFAULT, XSMALL, SMALL, REGULAR, LARGE, XLARGE, XXLARGE }

        /** This enum contains the style constants. Used to style the message. */
        public enum Style { DEFAULT, BOLD, ITALIC }

        /** Internal static **Dictionary** of **Color enum** and **color code** to style the logger messages. */
        private static Dictionary<Color, string> colorString = new Dictionary<Color, string>() {
            { Color.BLACK, "#000000ff" },
            { Color.BLUE, "#0000ffff" },
            { Color.BROWN, "#a52a2aff" },
            { Color.CYAN, "#00ffffff" },
            { Color.DARK_BLUE, "#0000a0ff" },
            { Color.GREEN, "#008000ff" },
            { Color.GREY, "#808080ff" },
            { Color.LIGHT_BLUE, "#add8e6ff" },
            { Color.LIME, "#00ff00ff" },
            { Color.MAGENTA, "#ff00ffff" },
            { Color.MAROON, "#800000ff" },
            { Color.NAVY, "#000080ff" },
            { Color.OLIVE, "#808000ff" },
            { Color.ORANGE, "#ffa500ff" },
            { Color.PURPLE, "#800080ff" },
            { Color.RED, "#ff0000ff" },
            { Color.SILVER, "#c0c0c0ff" },
            { Color.TEAL, "#008080ff" },
            { Color.WHITE, "#ffffffff" },
            { Color.YELLOW, "#ffff00ff" }
        };

        /** Internal static **Dictionary** of **Size enum** and **number** to style the logger messages. */
        private static Dictionary<Size, string> sizeString = new Dictionary<Size, string>() {
            { Size.XSMALL, "8" },
            { Size.SMALL, "9" },
            { Size.REGULAR, "11" },
            { Size.LARGE, "13" },
            { Size.XLARGE, "15" },
            { Size.XXLARGE, "17" }
        };

        /** Internal static **LoggerSettings** reference. */
        private static LoggerSettings loggerSettings = null;

        /** This method returns the logger message unchanged. */
        public static object FormatMessage (Logger.Type loggerType, object message, params object[] loggerProperties) {

            return message;
        }

        private static object FormatMessageByTypeProperties (Logger.Type loggerType, object message, params object[] loggerProperties) {

            return message;
        }

        /// <summary>
        /// Tags open in property order and close in reverse, so they nest; (RED, BOLD) gives
        /// "&lt;color=#ff0000ff&gt;&lt;b&gt;msg&lt;/b&gt;&lt;/color&gt;". Repeating a property
        /// nests the same tag twice.
        /// </summary>
        private static object FormatMessage (object message, params object[] loggerProperties) {

            string startingStyle = string.Empty;
            string endingStyle = string.Empty;

            // A null entry in loggerProperties throws NullReferenceException at GetType.
            foreach (object property in loggerProperties) {

                // The match is on the exact type, so values of any other type are skipped without
                // error.
                if (property.GetType() == typeof (Color)) {

                    // DEFAULT has no entry in colorString or sizeString, so Color.DEFAULT or
                    // Size.DEFAULT throws KeyNotFoundException.
                    startingStyle += "<color=" + colorString[(Color)property] + ">";
                    endingStyle = "</color>" + endingStyle;

                } else if (property.GetType() == typeof (Size)) {

                    startingStyle += "<size=" + sizeString[(Size)property] + ">";
                    endingStyle = "</size>" + endingStyle;

                } else if (property.GetType() == typeof (Style)) {

                    // Style.DEFAULT adds no tag.
                    if ((Style)property == Style.BOLD) {

                        startingStyle += "<b>";
                        endingStyle = "</b>" + endingStyle;

                    } else if ((Style)property == Style.ITALIC) {

                        startingStyle += "<i>";
                        endingStyle = "</i>" + endingStyle;
                    }
                }
            }

            // The result is always a string, built with the message's ToString. A null message
            // leaves only the tags, and with no properties the message comes back unwrapped.
            return startingStyle + message + endingStyle;
        }

        private static LoggerSettings GetLoggerSettings () {

            // The settings instance is fetched on first use and then kept.
            if (loggerSettings == null) {

                loggerSettings = QUADETRAUtils.SettingsObject<LoggerSettings>.Instance;
            }

            return loggerSettings;
        }
    }
}
