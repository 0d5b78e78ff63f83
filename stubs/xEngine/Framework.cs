// Stand-in for the xEngine library, framework part: parameters, log levels, logging, control
// characters, thread helpers and the transport error kinds that HL7Net uses.
namespace xEngine.Framework
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public class xParamDictionary : Dictionary<string, string>
    {
        public string ParamString(string key_, string default_)
        {
            string value;
            return TryGetValue(key_, out value) ? value : default_;
        }
    }

    public enum LL
    {
        None,
        Error,
        Warn,
        Info,
        Debug,
        Debug1,
        Debug2,
        Debug3,
        Debug4,
        Max
    }

    public interface IProvideLoggerContext
    {
        string CallerName { get; }
        string LogDirectory { get; }
        LL MaxLogLevel { get; }
    }

    public interface ILogger
    {
        void Error(string text_);
    }

    /// <summary>
    /// Appends "time level text" lines to CallerName.log in LogDirectory, for levels within the
    /// context's MaxLogLevel, read at each call.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly IProvideLoggerContext m_context;
        private readonly object m_lock = new object();

        public Logger(IProvideLoggerContext context_)
        {
            m_context = context_;
        }

        public void Error(string text_)
        {
            Write(LL.Error, text_);
        }

        private void Write(LL level_, string text_)
        {
            if (level_ > m_context.MaxLogLevel)
            {
                return;
            }
            lock (m_lock)
            {
                Directory.CreateDirectory(m_context.LogDirectory);
                File.AppendAllText(Path.Combine(m_context.LogDirectory, m_context.CallerName + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level_ + " " + text_ + Environment.NewLine);
            }
        }
    }

    public enum eAstmControlChar : byte
    {
        STX = 2,
        ETX = 3,
        EOT = 4,
        ENQ = 5,
        ACK = 6,
        LF = 10,
        VT = 11,
        CR = 13,
        NAK = 21,
        ETB = 23,
        FS = 28
    }

    public enum eTransportError
    {
        ResolveFailed,
        ConnectFailed,
        ReceiveFailed,
        SendFailed,
        ListenFailed
    }

    /// <summary>
    /// A thread-safe first-in first-out list.
    /// </summary>
    public class SyncList<T>
    {
        private readonly Queue<T> m_items = new Queue<T>();

        public void Add(T item_)
        {
            lock (m_items)
            {
                m_items.Enqueue(item_);
            }
        }

        public T Next()
        {
            lock (m_items)
            {
                return m_items.Dequeue();
            }
        }

        public bool isEmpty
        {
            get
            {
                lock (m_items)
                {
                    return m_items.Count == 0;
                }
            }
        }
    }

    /// <summary>
    /// Runs a procedure on a background thread with an event that asks it to exit.
    /// </summary>
    public class ThreadProcImpl
    {
        private readonly ManualResetEvent m_exitEvent = new ManualResetEvent(false);

        public static ThreadProcImpl CreateThread(Action<ManualResetEvent> proc_)
        {
            ThreadProcImpl impl = new ThreadProcImpl();
            new Thread(() => proc_(impl.m_exitEvent)) { IsBackground = true }.Start();
            return impl;
        }
    }

    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's thread and returns when it has run; nothing once the
        /// control is disposed.
        /// </summary>
        public static void InvokeIfRequired<T>(this T control_, Action<T> action_) where T : Control
        {
            if (control_.IsDisposed)
            {
                return;
            }
            if (control_.InvokeRequired)
            {
                control_.Invoke(action_, control_);
            }
            else
            {
                action_(control_);
            }
        }
    }

    public static class DateTimeExtensions
    {
        public static DateTimeOffset ToDateTimeOffset(this DateTime dateTime_)
        {
            return new DateTimeOffset(dateTime_);
        }
    }
}
