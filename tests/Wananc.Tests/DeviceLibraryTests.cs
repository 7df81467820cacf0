/*
 * Exercises the device library as its callers do. Registry settings go through DetectWanIF's REG_
 * setters and getters, hardware ids are named by DetectWanStringValues, and the Ericsson module
 * driver is taken through PIN entry and state mapping. The registry test saves the current values
 * first and puts them back in finally, so the machine's settings survive a failed assertion.
 */
using BelnoBex;
using DetectWanInterface;
using Xunit;

namespace Wananc.Tests
{
    /// <summary>
    /// The device library as its callers use it: registry settings, the string table, and the
    /// Ericsson module driver over the module stand-in.
    /// </summary>
    public class DeviceLibraryTests
    {
        [Fact]
        public void GsmSettingsSavedInTheRegistryAreReadBack()
        {
            // Read before anything is changed, so that the finally block can restore whatever was
            // there.
            string oldApn = DetectWanIF.REG_GetGsmAPN();
            int oldCarrier = DetectWanIF.REG_GetCarrierID();
            try
            {
                DetectWanIF.REG_SetGsmAPN("internet.example");
                DetectWanIF.REG_SetCarrierID((int)CARRIER_ID.WAN_CARRIER_VODAFONE_UK);

                Assert.Equal("internet.example", DetectWanIF.REG_GetGsmAPN());
                Assert.Equal((int)CARRIER_ID.WAN_CARRIER_VODAFONE_UK, DetectWanIF.REG_GetCarrierID());
            }
            finally
            {
                DetectWanIF.REG_SetGsmAPN(oldApn);
                DetectWanIF.REG_SetCarrierID(oldCarrier);
            }
        }

        [Fact]
        public void HardwareIdsAreNamedFromTheStringTable()
        {
            Assert.Equal("Ericsson F3607gw Mobile Broadband Module",
                DetectWanStringValues.HwIDToString(WanHardwareId.WanHWEricssonF3607GWVodafone));
            // WanHWIntelEM7345 has no name in the table, and the expected result is an empty
            // string.
            Assert.Equal("", DetectWanStringValues.HwIDToString(WanHardwareId.WanHWIntelEM7345));
        }

        [Fact]
        public void EricssonModuleCountsDownWrongPinsAndTakesTheRightOne()
        {
            ErGsmif2 module = new ErGsmif2();
            Assert.Equal(0, module.Initialize());
            try
            {
                // A wrong PIN is refused with a non-zero code and costs one try, leaving two; the
                // correct PIN afterwards brings the count back to three.
                Assert.NotEqual(0, module.EnableSimPin("0000"));
                module.GetSIMStatus(out SimStatus status, out int pinEnabled, out int retries);
                Assert.Equal(2, retries);

                Assert.Equal(0, module.EnableSimPin("1234"));
                module.GetSIMStatus(out status, out pinEnabled, out retries);
                Assert.Equal(SimStatus.PinEnabledVerified, status);
                Assert.Equal(3, retries);
            }
            finally
            {
                // Turns the PIN lock back off and releases the module, even if an assertion
                // failed.
                module.DisableSimPin("1234");
                module.Release((int)enumReleaseFlags.INIT_DEVICE);
            }
        }

        [Fact]
        public void EricssonModuleThatIsConnectingIsShownAsConnecting()
        {
            // The module's Connecting value is expected to map onto WC_CONNECTING.
            Assert.Equal(WC_ConnectionState.WC_CONNECTING,
                new ErGsmToWancom2().ErGsmToWancom_ConnectState(Ericsson.MBM.ConnectionState.Connecting));
        }
    }
}
