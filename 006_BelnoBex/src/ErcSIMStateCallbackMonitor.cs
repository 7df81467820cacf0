/*
 * Tracks in static state shared by all callers whether the awaited SIM unlock retry event has
 * arrived, alongside an error flag and code. ResetCounters must run first; each received event
 * decrements the count, and IsValidData turns true once it reaches zero.
 */
namespace BelnoBex
{
	/// <summary>
	/// Monitor SIM state callback by OnSIMUnlockRetryEventReceived as an event triggers OnSIMUnlockRetryEventReceived only once
	/// </summary>
	class ErcSIMStateCallbackMonitor
	{
		static int m_iOnSIMUnlockRetryEventCallbackCount;
		static bool m_bError;
		static int m_iErrorCode;

		public static void ResetCounters()
		{
			// Starting at 1 means one event gives 0 and valid data; further events go negative and
			// stay valid.
			m_iOnSIMUnlockRetryEventCallbackCount = 1;
			m_bError = false;
			m_iErrorCode = 0;
		}

		public static void OnSIMUnlockRetryEventReceived()
		{
			m_iOnSIMUnlockRetryEventCallbackCount--;
		}

		public static void SetErrorCode(int iErr)
		{
			m_iErrorCode = iErr;
		}
		public static void SetError(bool bError)
		{
			m_bError = bError;
		}
		public static int GetErrorCode()
		{
			return m_iErrorCode;
		}
		public static bool GetError()
		{
			return m_bError;
		}

		public static bool IsValidData()
		{
			bool bValidData = false;

			if(m_iOnSIMUnlockRetryEventCallbackCount <= 0)
			{
				bValidData = true;
			}

			return bValidData;
		}
	}
}
