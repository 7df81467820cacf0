/*
 * Event-argument classes that hand plain values to event handlers. Each wraps private fields in
 * get/set properties with no checks, so a field that is never set reads as false, zero or the
 * SimStatus default.
 */
using System;

namespace DetectWanInterface
{
    public class ErcWWANUnlockStatusEventArgs : EventArgs
    {
        private bool m_bSuccessful;

        public bool Success
        {
            get { return m_bSuccessful; }
            set { m_bSuccessful = value; }   
        }
    }

    public class ErcWWANFacilityLockEventArgs : EventArgs
    {
        private bool m_bSimEnabled;

        public bool SimEnabled
        {
            get { return m_bSimEnabled; }
            set { m_bSimEnabled = value; }   
        }
    }

    public class ErcWWANLockStatusEventArgs : EventArgs
    {
        private SimStatus m_simStatus;

        public SimStatus SimStatus
        {
            get { return m_simStatus; }
            set { m_simStatus = value; }
        }
    }

    public class ErcWWANRetryCountEventArgs : EventArgs
    {
        /// <summary>
        /// Both counts accept any int, negatives included, since the setters do no range check.
        /// </summary>
        private int m_iPinAttemptsRemaining;
        private int m_iPUKAttemptsRemaining;

        public int PUKAttemptsRemaining       
        {
            get { return m_iPUKAttemptsRemaining; }
            set { m_iPUKAttemptsRemaining = value; }
        }

        public int PinAttemptsRemaining
        {
            get { return m_iPinAttemptsRemaining; }
            set { m_iPinAttemptsRemaining = value; }
        }
    }
}
