/*
 * Runs every xUnit test in the assembly inside the current process through AssemblyRunner, prints
 * a PASS or FAIL line for each test with the failure's message and stack trace, and turns the
 * totals into the exit code.
 */
using System;
using System.Threading;
using Xunit.Runners;

namespace WELTEVAN.Residente.Tests
{
    /// <summary>
    /// Runs this assembly's tests in-process and ends with the line "N passed, N failed".
    /// </summary>
    public static class Programa
    {
        public static int Main()
        {
            int pasados = 0, fallidos = 0;
            using (ManualResetEvent fin = new ManualResetEvent(false))
            using (AssemblyRunner runner = AssemblyRunner.WithoutAppDomain(typeof(Programa).Assembly.Location))
            {
                runner.OnTestPassed = info => { pasados++; Console.WriteLine("PASS " + info.TestDisplayName); };
                runner.OnTestFailed = info =>
                {
                    fallidos++;
                    Console.WriteLine("FAIL " + info.TestDisplayName + Environment.NewLine + info.ExceptionMessage + Environment.NewLine + info.ExceptionStackTrace);
                };
                runner.OnExecutionComplete = info => fin.Set();
                runner.Start();
                // The event only signals that execution has completed; the loop below then waits
                // for Idle before the using block disposes the runner.
                fin.WaitOne();
                while (runner.Status != AssemblyRunnerStatus.Idle) Thread.Sleep(100);
            }
            Console.WriteLine(pasados + " passed, " + fallidos + " failed");
            // Exit code 0 needs no failures and at least one pass, so a run that finds no tests
            // returns 1.
            return fallidos == 0 && pasados > 0 ? 0 : 1;
        }
    }
}
