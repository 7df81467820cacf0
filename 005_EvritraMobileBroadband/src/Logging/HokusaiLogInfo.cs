/*
 * Checks and logging helpers that report through CLog and find method names by walking the call
 * stack. The name helpers skip frames so that a validator's errors are attributed to whoever
 * called it, while its own unexpected exceptions carry the validator's own name. Each validator
 * logs an error and returns false rather than throwing.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband.Logging
{
  public static class HokusaiLogInfo
  {
    public static void LogDebugMessage(string message, bool fullStack)
    {
      // With fullStack false the trace holds only the caller's frame; with true it holds every
      // frame from the caller upward, leaving out this method itself.
      System.Diagnostics.StackTrace st = null;
      if (!fullStack)
      {
        st = new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(1));
      }
      else
      {
        st = new System.Diagnostics.StackTrace(1);
      }

      // PreviousMethodName is called from here, so it names the method that called
      // LogDebugMessage.
      CLog.writeInformation("DEBUG: " + message, HokusaiLogInfo.PreviousMethodName(), 0, null, st);
    }

    public static string LastW32Error()
    {
      // Reads the error code of the last platform call that set the last-error value, formatted
      // without culture-specific digits.
      return Marshal.GetLastWin32Error().ToString(CultureInfo.InvariantCulture);
    }

    public static string MethodName()
    {
      // Skipping one frame drops MethodName itself, so frame 0 is its caller.
      System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(1);
      return st.GetFrame(0).GetMethod().Name;
    }

    public static string PreviousMethodName()
    {
      // Skipping two frames drops this method and its caller, so the result is the caller's
      // caller.
      System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(2);
      return st.GetFrame(0).GetMethod().Name;
    }

    public static bool IsArrayIndexValid(System.Collections.ArrayList array, int index)
    {
      bool isValid = false;

      try
      {
        if (array == null)
        {
          CLog.writeError("array is null", HokusaiLogInfo.PreviousMethodName(), 0, null, null);
        }
        else if (index < 0 || index >= array.Count)
        {
          CLog.writeError("invalid array index:" + index.ToString(CultureInfo.InvariantCulture), HokusaiLogInfo.PreviousMethodName(), 0, null, null);
        }
        else
        {
          isValid = true;
        }
      }
      catch (System.Exception ex)
      {
        CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0, null, null);
      }
      return isValid;
    }

    public static bool IsArrayValid(System.Collections.ArrayList array)
    {
      bool isValid = false;

      try
      {
        if (array == null)
        {
          CLog.writeError("array is null", HokusaiLogInfo.PreviousMethodName(), 0, null, null);
        }
        else
        {
          isValid = true;
        }
      }
      catch (System.Exception ex)
      {
        CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0, null, null);
      }
      return isValid;
    }

    public static bool IsValueValid(int value, int low, int high)
    {
      bool valid = false;

      try
      {
        // Bounds are inclusive: value 5 with low 0 and high 5 passes, while low 6 with high 5 is
        // reported as a bad range and returns false.
        if (low <= high)
        {
          valid = ((value >= low) && (value <= high));
          if (!valid)
          {
            CLog.writeError("value is out of range", HokusaiLogInfo.PreviousMethodName(), 0, null, null);
          }
        }
        else
        {
          CLog.writeError("low value is greater than high value", HokusaiLogInfo.PreviousMethodName(), 0, null, null);
        }
      }
      catch (System.Exception ex)
      {
        CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0, null, null);
      }

      return valid;
    }
  }
}
