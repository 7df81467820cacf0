namespace BelnoBex
{
	/// <summary>
	/// Monitor SIM lock state callback by OnFacilityLockEventReceived as an event triggers OnFacilityLockEventReceived only once
	/// </summary>
	static class ErcSimLockStateCallbackMonitor
	{
		/// <summary>
		/// When entering SIMUnlock, three callbacks get called. 
		/// These are: OnChatCommandSentEvent, OnChatCommandResponseEvent, OnFacilityLockEvent. 
		/// For cancel (lock), two calls of the above listed callbacks are made. 
		/// OnFacilityLockEvent is called twice for both (un)lock.
		/// iOnFacilityLockEventCallbackCount = 2 means that OnFacilityLockEventReceived was not called.
		/// iOnFacilityLockEventCallbackCount = 1 means that OnFacilityLockEventReceived was called once.
		/// iOnFacilityLockEventCallbackCount = 0 means that OnFacilityLockEventReceived was called twice and can be said that the global state was received.
		/// </summary>

		static int m_iOnFacilityLockEventCallbackCount;
		static bool m_bError;
		static int m_iErrorCode;
		/// <summary>
		/// True for Enable Lock monitor
		/// False for Disable Lock monitor
		/// </summary>
		static bool m_bEnable;	

		/// <summary>
		/// Resets main fields for monitoring events
		/// </summary>
		public static void ResetCounters()
		{
			// Two OnFacilityLockEvent callbacks arrive per lock or unlock, so the count starts at
			// 2 and IsValidData turns true after both. Call this before each operation. If a count
			// left at zero or below from the last run is kept, IsValidData reports the old data as
			// valid at once.
			m_iOnFacilityLockEventCallbackCount = 2;
			m_bError = false;
			m_iErrorCode = 0;
		}
		public static void SetMonitorType(bool bEnable)
		{
			// Only the requested lock direction is stored. ErGsmToWancom_GetSimLock compares it
			// against the reported state.
			m_bEnable = (bEnable ? true : false);
		}
		public static bool GetMonitorType()
		{
			return m_bEnable;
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
		public static void OnFacilityLockEventReceived()
		{
			// The count is not clamped, so extra callbacks drive it below zero. IsValidData still
			// reads that as complete.
			m_iOnFacilityLockEventCallbackCount--;
		}

		public static bool IsValidData()
		{
			bool bValidData = false;

			if(m_iOnFacilityLockEventCallbackCount <= 0)
			{
				bValidData = true;
			}

			return bValidData;
		}

	}
}
