using System;
using System.Runtime.CompilerServices;
using Xunit;

namespace SharedResources.Tests
{
    public class ExceptionHelperTests
    {
        private static int LineHere([CallerLineNumber] int line = 0) => line;

        private static void Throw(out int line)
        {
            // The throw must stay on the same line as the LineHere call, because that recorded
            // line is what the exception's reported line is compared with.
            line = LineHere(); throw new InvalidOperationException("fails here");
        }

        [Fact]
        public void GetExceptionLine_gives_the_throwing_line_both_as_static_and_as_extension()
        {
            int throwLine = -1;
            Exception caught = null;
            try { Throw(out throwLine); } catch (Exception ex) { caught = ex; }

            Assert.Equal(throwLine, ExceptionHelper.GetExceptionLine(caught));
            Assert.Equal(throwLine, caught.GetExceptionLine());
            Assert.Equal(0, ExceptionHelper.GetExceptionLine(null));
        }
    }
}
