using System;
using System.ComponentModel;
using System.Diagnostics;

class Program
{
    static int Main(string[] args)
    {
        // Exit code 1 means too many arguments; nothing is printed.
        if (args.Length > 1)
        {
            return 1;
        }
        try
        {
            if (args.Length == 1)
            {
                // A non-numeric or out-of-range id throws here, outside the inner handlers, so it
                // ends as exit code 2 rather than 3.
                int pid = int.Parse(args[0]);
                try
                {
                    var process = Process.GetProcessById(pid);
                    var mainModuleFileName = process.MainModule.FileName;
                    System.Console.WriteLine(mainModuleFileName);
                }
                catch (ArgumentException)
                {
                    // ArgumentException means no process with this id is running.
                    return 3;
                }
                catch (InvalidOperationException)
                {
                    // InvalidOperationException means the process exited before its main module
                    // could be read.
                    return 3;
                }
            }
            else
            {
                var processes = Process.GetProcesses();
                foreach (var proc in processes)
                {
                    try
                    {
                        // Output format is "id|path", one process per line; processes whose module
                        // cannot be read are skipped.
                        System.Console.WriteLine("{0}|{1}", proc.Id, proc.MainModule.FileName);
                    }
                    catch (Win32Exception)
                    {
                        // Unable to get the process exe for 64bit processes with 32bit process. Ignoring.
                    }
                    catch (InvalidOperationException)
                    {
                        // One of the processes closed after the snapshot of the procesess list was taken. Ignoring.
                    }
                    catch (NullReferenceException)
                    {
                        // No main module can be read (kernel threads on Linux). Ignoring.
                    }
                }
            }

            return 0;
        }
        catch
        {
            return 2;
        }
    }
}
