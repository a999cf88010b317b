using System;


namespace Bio.Seq
{
    #region Custom exceptions

    /// <summary>
    /// Represents errors that occur during validation of line-type strings.
    /// </summary>
    public class InvalidSequenceException : ArgumentException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSequenceException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="validator">The validator that was used to validate the input string.</param>
        public InvalidSequenceException(ISequenceValidator validator)
            : base(string.Format("Sequence not valid: {0}", validator.ToString()))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSequenceException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">A User understandable message which is useful in identifying the
        /// error and troubleshooting in production environment.</param>
        public InvalidSequenceException(string message)
            : base(message)
        {
        }
    }
    #endregion
}
