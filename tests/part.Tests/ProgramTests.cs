using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class ProgramTests
{
    // Runs the program's own Main and returns its exit code and what it printed.
    static (int code, string output) Run(params string[] args)
    {
        // Main is static and non-public, and is found in the assembly named "part".
        var main = Assembly.Load("part").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
        var writer = new StringWriter();
        var old = Console.Out;
        // Console output is captured for the assertions and restored in finally, even if Main
        // throws.
        Console.SetOut(writer);
        try { return ((int)main.Invoke(null, new object[] { args }), writer.ToString()); }
        finally { Console.SetOut(old); }
    }

    /// <summary>
    /// The test host's own executable path, the expected output for this process id.
    /// </summary>
    static readonly string OwnPath = Process.GetCurrentProcess().MainModule.FileName;

    [Fact]
    public void OnePidPrintsItsPath()
    {
        var (code, output) = Run(Environment.ProcessId.ToString());
        Assert.Equal(0, code);
        Assert.Equal(OwnPath, output.Trim());
    }

    [Fact]
    public void NoArgumentListsEveryReadableProcess()
    {
        // A finished child nobody waits for has no main module (as kernel threads); processes after it are still listed.
        using var holder = Process.Start("sh", new[] { "-c", "sleep 0 & exec sleep 30" });
        // Gives the backgrounded "sleep 0" time to exit before the listing runs.
        Thread.Sleep(300);
        using var after = Process.Start("sleep", "30");
        try
        {
            var (code, output) = Run();
            Assert.Equal(0, code);
            // Each listed line has the form "pid|path".
            Assert.Contains(after.Id + "|" + after.MainModule.FileName, output.Split(Environment.NewLine));
        }
        finally { holder.Kill(); after.Kill(); }
    }

    /// <summary>
    /// Exit code 1 for two arguments, 2 for a non-numeric pid, and 3 for int.MaxValue, a valid pid
    /// with no process expected to hold it. No error prints anything.
    /// </summary>
    [Theory]
    [InlineData(1, "1", "2")]
    [InlineData(2, "abc")]
    [InlineData(3, "2147483647")]
    public void ErrorsGiveTheirExitCodes(int expected, params string[] args)
    {
        var (code, output) = Run(args);
        Assert.Equal(expected, code);
        Assert.Equal("", output);
    }
}
