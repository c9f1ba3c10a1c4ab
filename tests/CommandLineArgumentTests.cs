/*
 * Tests argument parsing through the internal overloads with a fixed array, and through the public
 * overloads with the real process arguments.
 */
using de.BrileTia.Core;
using Xunit;

namespace LS.Tests
{
    public class CommandLineArgumentTests
    {
        [Fact]
        public void FindsRawParameterValuesAndCommandsIgnoringCase()
        {
            var args = new[] { "discardAppCache", "DIR=C:\\Tools\"", "dir=second" };
            // The first matching argument wins, the prefix is compared without regard to case, and
            // the raw text, including the trailing quote, is returned.
            Assert.Equal("C:\\Tools\"", CommandLineArgument.GetRawParameterValue(args, "dir", "default"));
            Assert.Equal("default", CommandLineArgument.GetRawParameterValue(args, "path", "default"));
            Assert.True(CommandLineArgument.CommandLineArgsContainCommand(args, "discardappcache"));
            // A command matches only a whole argument, so the "dir=" prefix does not count.
            Assert.False(CommandLineArgument.CommandLineArgsContainCommand(args, "dir"));

            // These two assertions assume that the test runner's own command line has no "dir="
            // argument and no "discardAppCache" argument.
            Assert.Equal("default", CommandLineArgument.GetRawParameterValue("dir", "default"));
            Assert.False(CommandLineArgument.CommandLineArgsContainCommand("discardappcache"));
        }
    }
}
