/*
 * Tests DetectWanIF's device calls directly against the card library, with no window involved.
 * Each test sets up a card through WANCOM_ environment variables, resets the library, then asserts
 * the return codes and out values of the calls. Both the constructor and Dispose call Card() with
 * no settings, so every test starts from the default card whatever the previous test changed.
 * Start() is the shared initialization path; the no-card test skips it and calls the same steps
 * itself so it can check their failures.
 */
using System;
using System.Runtime.InteropServices;
using DetectWanInterface;
using Xunit;

namespace Wananc.Tests
{
    /// <summary>
    /// The device jobs, through DetectWanIF as 010's Wananc_common and 008's WanHardwareAbstraction
    /// call it, against the card stand-in (stubs/wancom, reached as wancom.dll).
    /// </summary>
    public class DetectWanIFDeviceTests : IDisposable
    {
        /// <summary>
        /// Card() clears only the variables listed here, so any variable a test sets must be in
        /// this list or it would carry over into the next test.
        /// </summary>
        static readonly string[] Names = { "WANCOM_HWID", "WANCOM_GSM", "WANCOM_RADIO", "WANCOM_SIM", "WANCOM_ACTIVATED", "WANCOM_APN" };

        /// <summary>
        /// Imported by the shared-library file name libwancom.so, so these tests need that file to
        /// be loadable. Card calls it after every change to the variables.
        /// </summary>
        [DllImport("libwancom.so")]
        static extern void WancomStandInReset();

        /// <summary>
        /// xUnit creates a new instance of this class for each test, so each test also gets its own
        /// DetectWanIF.
        /// </summary>
        readonly DetectWanIF wan = new DetectWanIF();

        public DetectWanIFDeviceTests() { Card(); }

        public void Dispose() { Card(); }

        /// <summary>Starts a fresh card from "NAME=value" settings; the rest take their defaults.</summary>
        static void Card(params string[] settings)
        {
            foreach (string name in Names)
                Environment.SetEnvironmentVariable(name, null);
            // Each setting is NAME=value with "WANCOM_" put in front of the name, so
            // Card("SIM=pin") sets WANCOM_SIM to pin. A setting with no '=' throws
            // IndexOutOfRangeException at [1], and a value containing '=' is cut off at that
            // second '='.
            foreach (string s in settings)
                Environment.SetEnvironmentVariable("WANCOM_" + s.Split('=')[0], s.Split('=')[1]);
            WancomStandInReset();
        }

        /// <summary>008's WanInitialize: InitializeAPI, initialize, then the radio state.</summary>
        void Start()
        {
            // InitializeAPI comes first, and the card-level initialize must then report Success.
            Assert.True(wan.InitializeAPI());
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcInitialize(false));
        }

        /// <summary>
        /// Only the GSM APN is filled in; every other field of the setting keeps its default.
        /// </summary>
        static WC_CONNECTION_SETTING Apn(string apn)
        {
            WC_CONNECTION_SETTING s = new WC_CONNECTION_SETTING();
            s.strGsmApn = apn;
            return s;
        }

        [Fact]
        public void ConnectShowsConnectedWithMovingCountersUntilDisconnect()
        {
            // The card accepts only the APN it was given, so another APN fails with
            // WC_WANCON_FAILED and the matching one succeeds.
            Card("APN=internet.example");
            Start();
            Assert.Equal(WCRETURN_CODE.WC_WANCON_FAILED, wan.DWIFWcConnect(Apn("other.example")));
            Assert.Equal(WCRETURN_CODE.WC_SUCCESS, wan.DWIFWcConnect(Apn("internet.example")));
            // Sleeping just over a second lets the connection time reach at least 1 and the
            // received-bytes counter move before the status is read.
            System.Threading.Thread.Sleep(1100);

            WC_CONNECTION_STATUS status;
            Assert.Equal(WCRETURN_CODE.WC_SUCCESS, wan.DWIFWcGetConnectionStatus(out status));
            Assert.Equal(WC_ConnectionState.WC_CONNECTED, status.nConnectionState);
            Assert.Equal(WanRadioStatus.On, status.nRadioState);
            Assert.True(status.nConnectionTime >= 1 && status.nBytesReceived > 0);
            Assert.Contains("310990", status.strNetworkName);

            Assert.Equal(WCRETURN_CODE.WC_SUCCESS, wan.DWIFWcDisconnect());
            wan.DWIFWcGetConnectionStatus(out status);
            Assert.Equal(WC_ConnectionState.WC_NOT_CONNECTED, status.nConnectionState);
        }

        [Fact]
        public void WrongPinLowersRetriesAndRightPinUnlocks()
        {
            Card("SIM=pin");
            Start();
            SimStatus sim;
            int enabled, retries;
            wan.DWIFWcGetSIMStatus(out sim, out enabled, out retries);
            // A PIN-locked SIM reports PIN enabled (1) with 3 retries, and SIM info is refused
            // with SimPinRequired until the PIN is verified.
            Assert.Equal(new object[] { SimStatus.Locked, 1, 3 }, new object[] { sim, enabled, retries });
            int mccmnc;
            Assert.Equal(WanReturnCode.SimPinRequired, wan.DWIFWcGetSIMInfo(out mccmnc));

            // A wrong PIN lowers the retries from 3 to 2. The right PIN, 1234, puts them back to 3
            // and makes SIM info available.
            Assert.Equal(WanReturnCode.SimPinNotValid, wan.DWIFWcVerifySim("0000"));
            wan.DWIFWcGetSIMStatus(out sim, out enabled, out retries);
            Assert.Equal(2, retries);
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcVerifySim("1234"));
            wan.DWIFWcGetSIMStatus(out sim, out enabled, out retries);
            Assert.Equal(new object[] { SimStatus.Ok, 3 }, new object[] { sim, retries });
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcGetSIMInfo(out mccmnc));
            Assert.Equal(310990, mccmnc);
        }

        [Fact]
        public void BlockedSimRefusesPinAndConnectUntilPukUnblocks()
        {
            Start();
            // Three PIN changes with a wrong old PIN use up all 3 retries and block the SIM, after
            // which the retries field reads 10.
            for (int i = 0; i < 3; i++)
                Assert.Equal(WanReturnCode.SimPinNotValid, wan.DWIFWcChangeSimPin("9999", "4321"));
            SimStatus sim;
            int enabled, retries;
            wan.DWIFWcGetSIMStatus(out sim, out enabled, out retries);
            Assert.Equal(new object[] { SimStatus.Pin1Blocked, 10 }, new object[] { sim, retries });
            Assert.Equal(WanReturnCode.SimBlocked, wan.DWIFWcVerifySim("1234"));
            // A blocked SIM refuses both PIN verification and connect, even when the APN is empty.
            Assert.Equal(WCRETURN_CODE.WC_SIM_BLOCKED, wan.DWIFWcConnect(Apn("")));

            // A wrong unblock code fails. The right one sets the new PIN 4321, leaves the PIN
            // enabled with 3 retries, and that new PIN is then accepted to turn the PIN off.
            Assert.Equal(WanReturnCode.SimUnblockCodeNotValid, wan.DWIFWcUnBlockSim("00000000", "4321"));
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcUnBlockSim("12345678", "4321"));
            wan.DWIFWcGetSIMStatus(out sim, out enabled, out retries);
            Assert.Equal(new object[] { SimStatus.Ok, 1, 3 }, new object[] { sim, enabled, retries });
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcDisableSimPin("4321"));
        }

        [Fact]
        public void RadioOffRefusesConnectAndTurningItOnMakesTheCardReady()
        {
            // With the radio off, IsReady and Connect both return switch-off codes. Turning the
            // radio on through the API is enough for IsReady to return WanReady.
            Card("RADIO=off");
            Start();
            WanRadioStatus radio;
            wan.DWIFWcGetRadioState(out radio);
            Assert.Equal(WanRadioStatus.Off, radio);
            Assert.Equal(WanReturnCode.DeviceSwitchOff, wan.DWIFWcIsReady());
            Assert.Equal(WCRETURN_CODE.WC_ERR_DEVICE_SWITCH_OFF, wan.DWIFWcConnect(Apn("")));

            Assert.Equal(WanReturnCode.Success, wan.DWIFWcSetRadioState(WanRadioStatus.On));
            wan.DWIFWcGetRadioState(out radio);
            Assert.Equal(WanRadioStatus.On, radio);
            Assert.Equal(WanReturnCode.WanReady, wan.DWIFWcIsReady());
        }

        [Fact]
        public void NoCardIsReportedAsHardwareIdZeroAndInitializeFails()
        {
            // HWID=0 means no card is present. GetHwID still succeeds and returns 0, and
            // InitializeAPI still succeeds; only the card-level initialize and IsReady report
            // DeviceNotFound.
            Card("HWID=0");
            WanHardwareId hwid;
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcGetHwID(out hwid));
            Assert.Equal(0, (int)hwid);
            Assert.True(wan.InitializeAPI());
            Assert.Equal(WanReturnCode.DeviceNotFound, wan.DWIFWcInitialize(false));
            Assert.Equal(WanReturnCode.DeviceNotFound, wan.DWIFWcIsReady());
        }

        [Fact]
        public void FirmwareUpdateChangesTheImageTheCardReports()
        {
            // The firmware type starts at 0 and reads 2 after UpdateFW(2), while the SIM's mccmnc
            // stays unchanged.
            Start();
            int mccmnc, fwType;
            wan.DWIFWcGetCarrierSIMInfo(out mccmnc, out fwType);
            Assert.Equal(0, fwType);
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcUpdateFW(2));
            wan.DWIFWcGetCarrierSIMInfo(out mccmnc, out fwType);
            Assert.Equal(new[] { 310990, 2 }, new[] { mccmnc, fwType });
        }

        [Fact]
        public void CdmaCardIsActivatedByProvisioning()
        {
            // GSM=0 with ACTIVATED=0 gives a card that is not GSM and not yet activated.
            // Provisioning reports 0 for error, state and reason, leaves the card activated, and
            // its PRL version then reads 2.
            Card("GSM=0", "ACTIVATED=0");
            Start();
            int isGsm, error, state, reason, prl;
            wan.DWIFWcIsGSM(out isGsm);
            Assert.Equal(0, isGsm);
            WC_ActivationState activation;
            wan.DWIFWcGetActivationState(out activation);
            Assert.Equal(WC_ActivationState.WC_NOT_ACTIVATED, activation);

            Assert.Equal(WanReturnCode.Success, wan.DWIFWcProvisionWanCard(out error));
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcGetProvisioningStatus(out state, out reason));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { error, state, reason });
            wan.DWIFWcGetActivationState(out activation);
            Assert.Equal(WC_ActivationState.WC_ACTIVATED, activation);
            Assert.Equal(WanReturnCode.Success, wan.DWIFWcGetPrlVersion(out prl));
            Assert.Equal(2, prl);
        }
    }
}
