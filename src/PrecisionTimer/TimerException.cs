using System;

namespace PrecisionTimer
{
    /// <summary>
    /// 例外
    /// </summary>
    public class TimerException : ApplicationException
    {
        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="message">例外メセージ</param>
        public TimerException(string message) :
            base(message)
        {
        }

        #endregion // Constructors
    }
}
