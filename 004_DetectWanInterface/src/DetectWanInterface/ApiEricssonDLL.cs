using System;
using System.Runtime.InteropServices;
using DetectWanIntUtils;
using Wananc;

namespace DetectWanInterface
{
    //
    // Event Arguments for the various event
    // types that Ericsson can throw
    //
    // ErcWWANLockStatusEventArgs argument
    public class ErcWWANLockStatusEventArgs : EventArgs
    {
        public ErcWWANLockStatusEventArgs(byte status, uint failedattempts)
        {
            this.eWWANLock = status;
            this.uFailedAttempts = failedattempts;
            Console.WriteLine( "In ErcWWANUnlockStatusEventArgs " + this.eWWANLock );
        }

        public byte eWWANLock;
        public uint uFailedAttempts;
    }

    // ErcWWANUnlockStatusEventArgs argument
    public class ErcWWANUnlockStatusEventArgs : EventArgs
    {
        public ErcWWANUnlockStatusEventArgs(SimStatus unlockStatus, byte failedAttempts, byte failedMaxAttempts)
        {
            // The enum is narrowed to a byte. SimStatus values go up to 14, so nothing is lost.
            this.mStatus = (byte)unlockStatus;
            this.mFailedAttempts = failedAttempts;
            this.mFailedMaxAttempts = failedMaxAttempts;
        }

        public byte mStatus;
        public byte mFailedAttempts;
        public byte mFailedMaxAttempts;
    }

    // ErcWWANRetryCountEventArgs argument
    public class ErcWWANRetryCountEventArgs : EventArgs
    {
        public ErcWWANRetryCountEventArgs(byte pin, byte puk)
        {
            this.mPinRetryCount = pin;
            this.mPukRetryCount = puk;
            // A PIN count of 11 means unknown and is replaced by 3. The PUK count is stored as
            // passed.
            if (mPinRetryCount == 11)
            {
                // This indicates that Retry counts are not
                // known !!!
                this.mPinRetryCount = 3; // Use the default
            }
        }

        public byte mPinRetryCount;
        public byte mPukRetryCount;
    }

    // ErcWWANFacilityLockEventArgs argument
    public class ErcWWANFacilityLockEventArgs : EventArgs
    {
        public ErcWWANFacilityLockEventArgs(byte status, byte facilityType)
        {
            this.eWWANLock = status;
            this.mFacilityType = facilityType;
            Console.WriteLine("In ErcWWANFacilityLockEventArgs " + this.eWWANLock + " FacilityType " + this.mFacilityType);
        }

        public byte eWWANLock;
        public byte mFacilityType;
    }

    // Delegate definitions
    // Ericsson events follow a similar pattern
    // In that inside the vendor DLL the events are hooked,
    // packaged up and gives bact to the UI appropritately using
    // the delegates bellow
    public delegate void ErcWWANLockStatusDelegate(object sender, ErcWWANLockStatusEventArgs eventArgs);
    /// <summary>
    /// These delegates carry the Ericsson lock, unlock, retry-count and facility-lock notifications
    /// to subscribers.
    /// </summary>
    public delegate void ErcWWANUnlockStatusDelegate(object sender, ErcWWANUnlockStatusEventArgs eventArgs);
    public delegate void ErcWWANRetryCountDelegate(object sender, ErcWWANRetryCountEventArgs eventArgs);
    public delegate void ErcWWANFacilityLockDelegate(object sender, ErcWWANFacilityLockEventArgs eventArgs);
};
