namespace QUADETRA.QUADETRALogger {

    /** One method per log level: verbose, debug, info, warning, error. */
    public interface ILogger {

        void v(object msg);

        void d(object msg);

        void i(object msg);

        void w(object msg);

        void e(object msg);
    }
}
