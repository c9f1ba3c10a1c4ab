/*
 * Checks the detailed exception text. A formatter registered for an exception type replaces that
 * type's message, inner exceptions follow their outer one, and the stack trace is included.
 * Exceptions are thrown and caught through Thrown, so their stack traces name that method.
 */
using System;
using de.BrileTia.Core;
using Xunit;

namespace LS.Tests
{
    public class ExceptionTests
    {
        public class CodeException : Exception
        {
            public CodeException(int code, Exception inner) : base("raw", inner)
            {
                Code = code;
            }

            public int Code { get; }
        }

        /// <summary>
        /// Throwing fills in the stack trace, which plain construction does not; the check for the
        /// method name in the detailed text relies on this.
        /// </summary>
        private static Exception Thrown(Func<Exception> create)
        {
            try
            {
                throw create();
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        [Fact]
        public void DetailedStringUsesTheRegisteredInfo()
        {
            // The registered formatter replaces the message "raw", which must not appear in the
            // text.
            DetailedExceptionWriter.Register(new DetailedExceptioInfo<CodeException>(e => "Fehler " + e.Code));
            var ex = Thrown(() => new CodeException(7, new InvalidOperationException("inner text")));
            string text = ex.ToDetailedString();

            Assert.Contains(typeof(CodeException).FullName + ": Fehler 7", text);
            Assert.Contains("System.InvalidOperationException: inner text", text);
            Assert.True(text.IndexOf("Fehler 7") < text.IndexOf("inner text"));
            Assert.Contains(nameof(Thrown), text);
            Assert.DoesNotContain("raw", text);
        }

        [Fact]
        public void MessagesAndInnermostException()
        {
            var innermost = new ArgumentException("c");
            var ex = new Exception("a", new InvalidOperationException("b", innermost));
            // Messages are joined from the outermost to the innermost with Environment.NewLine.
            // GetMostInnerException returns its own argument when there is no inner exception.
            Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine + "c", ex.GetAllMessages());
            Assert.Same(innermost, ex.GetMostInnerException());
            Assert.Same(innermost, innermost.GetMostInnerException());
            // Passing an exception of a type other than the one the info handles throws an
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new DetailedExceptioInfo<CodeException>(e => "").ExceptionToString(innermost));
        }
    }
}
