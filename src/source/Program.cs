/*
 * Sets the processor affinity mask of one process found by numeric id, or otherwise of every
 * process with a matching name. Exit code 1 means wrong argument count, 2 an exception, 0 success.
 */
using System;
using System.Diagnostics;
using System.Threading;


namespace ProcessRestrictorConsole
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                DisplayHelpMessage();
                
                if (Debugger.IsAttached)
                    Thread.Sleep(1000);
                
                return 1;
            }

            try
            {
                bool doneIt = false;
                // Parsed before any lookup, so a non-numeric mask exits with code 2; "3" sets bits
                // 0 and 1, the first two processors.
                int affinity = Convert.ToInt32(args[1]);
                
                // try to find the process by id
                try
                {
                    var process = Process.GetProcessById(Convert.ToInt32(args[0]));

                    // Set before the assignment so that a failure to set affinity skips the filter
                    // and reaches the outer catch, leaving only parse or lookup failures to fall
                    // back to name search.
                    doneIt = true;
                    process.ProcessorAffinity = (IntPtr)affinity;
                }
                catch (Exception) when (!doneIt)
                {

                }

                // find process by name
                if (!doneIt)
                {
                    // No match yields an empty array, so nothing changes and 0 is still returned.
                    var processes = Process.GetProcessesByName(args[0]);
                    foreach (var process in processes)
                    {
                        process.ProcessorAffinity = (IntPtr)affinity;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                if (Debugger.IsAttached)
                    Thread.Sleep(1000);

                return 2;
            }

            if(Debugger.IsAttached)
                Thread.Sleep(1000);
            
            return 0;
        }

        static void DisplayHelpMessage()
        {
            Console.WriteLine("Enter Process ID then Affinity eg ProcessRestrictor.exe 1911 1");
        }
    }
}
