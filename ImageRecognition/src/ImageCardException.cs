/*
 * An exception type derived from ApplicationException, created with or without a message.
 */
using System;

namespace ImageRecognition
{
    public class ImageCardException : ApplicationException
    {
        public ImageCardException()
        {
        }

        /// <summary>
        /// The message is passed to the base class and read through Message.
        /// </summary>
        public ImageCardException(string message) : base(message)
        {
        }
    }
}
