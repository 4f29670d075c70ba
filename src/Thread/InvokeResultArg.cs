/*
 * Carries the outcome of an invoked operation as event data: a success flag, a text message and an
 * arbitrary object, all set by the constructor.
 */
using System;

namespace Obritix.Utility.Thread
{

    public class InvokeResultArg : System.EventArgs
    {
        public bool success;
        public string message;
        public object stat;
        /// <summary>
        /// Stores each argument as given without checks, so message and stat may be null.
        /// </summary>
        public InvokeResultArg(bool success, string message, object stat)
        {
            this.success = success;
            this.message = message;
            this.stat = stat;
        }

        /// <summary>
        /// These getters only read the public fields, so any later change to a field shows through
        /// its property.
        /// </summary>
        public bool Success
        {
            get
            {
                return success;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
        }

        public object Stat
        {
            get
            {
                return stat;
            }
        }
    }
}
