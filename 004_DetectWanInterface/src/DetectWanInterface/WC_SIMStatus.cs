namespace DetectWanInterface
{
    // SIM status type.
    public enum WC_SIMStatus
    {
        WC_SIMSTATUS_OK = 0, //  SIM ok and no pending operations
        WC_SIMSTATUS_NotInserted, // SIM card removed or powered Off or defective. Read Preferred Information is available
        WC_SIMSTATUS_Removed, // SIM Status is no longer available. SIM Session must be restarted
        /// <summary>
        /// Members count up by one from 0, so WC_SIMSTATUS_NetworkReject is 11; inserting a state
        /// shifts every value after it.
        /// </summary>
        WC_SIMSTATUS_Unknown,
        WC_SIMSTATUS_Failure,
        WC_SIMSTATUS_Locked,
        WC_SIMSTATUS_PIN1Blocked,
        WC_SIMSTATUS_PIN2Blocked,
        WC_SIMSTATUS_PIN1Rejected,
        WC_SIMSTATUS_PIN2Rejected,
        WC_SIMSTATUS_MEPLocked,
        WC_SIMSTATUS_NetworkReject
    }
}
