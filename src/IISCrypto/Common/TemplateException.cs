/*
 * Base exception for template errors, with an optional message.
 */
using System;

namespace IISCrypto.Common
{
    public class TemplateException : Exception
    {
        public TemplateException()
        {
        }

        public TemplateException(string message)
            : base(message)
        {
        }
    }
}
