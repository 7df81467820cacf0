/*
 * Reports whether the app is already running, using a named mutex built from the app name and the
 * current user name; the handle stays open in a static field until Close.
 */
using System;
using System.Threading;

namespace Wananc
{
    class AmIAlive
    {
        private static Mutex mutex = null;

        public static bool Running(string appName, bool global)
        {
            bool bResult = false;
            bool gotIt = false;

            try
            {
                string szMutexName = appName + System.Environment.UserName;
                // gotIt is false when a mutex of this name already exists, such as one held open
                // by an earlier instance.
                mutex = new Mutex(true, szMutexName, out gotIt);

                if (mutex != null && !gotIt)
                {
                    bResult = true;
                }
            }
            finally
            {
                if (mutex != null)
                {
                    if (gotIt)
                    {
                        // Ownership is dropped at once, but the open handle keeps the name
                        // registered for later checks.
                        mutex.ReleaseMutex();
                    }
                }
            }

            return bResult;
        }

        public static void Close()
        {
            if (mutex != null)
            {
                // Once the handle is closed, a later Running call no longer finds the name.
                mutex.Close();
            }
        }
    }
}
