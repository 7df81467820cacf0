/*
 * Stand-in for the WWAN card and its driver library wancom.dll.
 *
 * DetectWanIF (002) and CreateWin7WanProfile (001) reach the card only through wancom.dll's
 * C++-mangled exports. This library holds one simulated card in memory and exports one plain
 * name per import (WcGetHwID, ...); DetectWanInterface.dll.config and CreateWin7WanProfile.exe.config
 * map each mangled name onto it for Mono. Parameters follow the C# declarations: the structs are
 * CharSet.Unicode (strings inside them are UTF-16), LPTStr strings arrive as UTF-8, out/ref are
 * pointers, C# bool is a 4-byte BOOL. Results are the WCRETURN_CODE numbers the C# side reads.
 *
 * The card starts from these environment variables (defaults in brackets):
 *   WANCOM_HWID      hardware id; 0 = no card [106, a native GSM module]
 *   WANCOM_GSM       1 = GSM, 0 = CDMA [1]
 *   WANCOM_RADIO     on | off | hwoff (hardware switch off) [on]
 *   WANCOM_SIM       ready | pin (waits for its PIN) | puk (blocked, waits for its PUK) | absent [ready]
 *   WANCOM_PIN, WANCOM_PUK   the SIM's codes [1234, 12345678]
 *   WANCOM_MCCMNC    the SIM's MCC/MNC [310990]
 *   WANCOM_CARRIER   carrier id [100 for GSM, 2 for CDMA]
 *   WANCOM_ACTIVATED 1 = activated [1]
 *   WANCOM_APN       the only APN the GSM network accepts; empty = any [empty]
 *   WANCOM_SIGNAL    signal strength in percent; 0 = no coverage (no network, connect refused) [80]
 *   WANCOM_WIMAX     1 = a WiMAX radio is present too [0]
 *   WANCOM_PROFILE_LOG  file that WcCreateWindowsWwanProfile appends to [wancom-profiles.log]
 * WancomStandInReset() reads them again and starts a fresh card (for tests).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint16_t wchar16;   /* one UTF-16 unit */

/* WCRETURN_CODE */
enum {
    WC_SUCCESS = 0, WC_ERR_INVALID_PARAM = 1, WC_ERR_GENERAL = 2, WC_ERR_NOT_SUPPORTED = 3,
    WC_ERR_DEVICE_SWITCH_OFF = 7, WC_ERR_DEVICE_NOT_FOUND = 9, WC_WANCON_READY = 10, WC_WANCON_FAILED = 13,
    WC_WANCON_NEED_INITIALIZE = 19, WC_SIM_PIN_NOT_REQUIRED = 20, WC_SIM_PIN_REQUIRED = 21,
    WC_SIM_BLOCKED = 22, WC_SIM_PIN_CODE_NOT_VALID = 23, WC_SIM_UNBLOCK_CODE_NOT_VALID = 24,
    WC_SIM_NOT_INSERTED = 26
};
/* WC_RadioStatus, WC_SIMStatus, WC_ConnectionState, WC_ActivationState */
enum { RADIO_OFF = 0, RADIO_ON = 1, RADIO_HW_OFF = 3 };
enum { SIM_OK = 0, SIM_NOT_INSERTED = 1, SIM_LOCKED = 5, SIM_PIN1_BLOCKED = 6 };
enum { NOT_CONNECTED = 0, CONNECTED = 1 };
enum { NOT_ACTIVATED = 0, ACTIVATED = 1 };
/* WC_WIMAX_CALLBACK_EVENTS */
enum { CB_REGISTERED = 0, CB_CONNECT = 2, CB_DISCONNECT = 3, CB_RADIO_OFF = 4, CB_RADIO_ON = 5, CB_WIDESCAN_COMPLETED = 6 };

#define PIN_TRIES 3
#define PUK_TRIES 10

typedef struct { int32_t nSignalbar, nSignalDbm, nSignalPerc; } WC_SIGNAL_INFO;

typedef struct {
    int32_t nIsGSM, nCarrierID, nESN, nPRLVersion, nHomeSID, nHomeNID, nNam, nIMEI, nIMSI;
    int32_t nActivationState, nReserved1, nReserved2;
    wchar16 strESN[80], strImei[80], strImsi[80], strIccId[512], strPhoneNumber[80];
    wchar16 strDriverVersion[80], strFirmwareVersion[80], szReservedBuffer[512];
} WC_CARD_INFO;

typedef struct {
    int32_t nMode, nRoaming;
    wchar16 strCdmaConnection[512];
    int32_t nMCCMNC, nAuthentication;
    wchar16 strGsmApn[512], strGsmDns1[512], strGsmDns2[512], strGsmUsername[512], strGsmPassword[512];
    wchar16 strGsmNetworkName[512], szReservedBuffer1[512], szReservedBuffer2[512];
    wchar16 strNspName[512], strWimaxPassword[512];
    int32_t uProfileID;
} WC_CONNECTION_SETTING;

typedef struct {
    int32_t nConnectionState;
    WC_SIGNAL_INFO sSignalInfo;
    int32_t nDeviceState, nCoverageMode, nRoamingMode, nRadioState;
    double nConnectionTime, nBytesSent, nBytesReceived;
    int32_t nReserved1, nReserved2;
    wchar16 strNetworkName[512], strReservedBuffer[512];
} WC_CONNECTION_STATUS;

typedef struct {
    int32_t nDeviceState, ncoverageMode, nRoamingMode;
    wchar16 szNetworkName[512];
} WC_COVERAGE_STATUS;

typedef struct {
    WC_CARD_INFO sWanCardInfo;
    WC_CONNECTION_STATUS sConnectionStatus;
    int32_t eSimStatus;
    wchar16 strBootVersion[512], strFirmwareBuildDate[512], szReservedBuffer[512];
} WC_DIAGNOSTIC_INFO;

typedef struct {
    uint32_t structureSize;
    wchar16 NSPName[129];
    uint32_t NSPid;
    uint8_t RSSI, CINR;
    int32_t networkType;
} WC_WIMAX_API_NSP_INFO;

typedef void (*WimaxCallback)(int32_t nWimaxCallbackEvent);

/* One radio link of the card: the WWAN side or the WiMAX side. */
struct link {
    int present, initialized, radio, connected;
    double since;                       /* when the connection came up */
    WC_CONNECTION_SETTING settings;     /* what the last connect was given */
};

static struct {
    int loaded, gsm, carrier, mccmnc, activated, hwid, signal;
    int sim, pin_enabled, pin_retries, puk_retries;
    char pin[64], puk[64], apn[128];
    int prl, fw_type, nic_mode, monitor_mode, prov_state, prov_failure;
    int nsp_next, nsp_requests;
    struct link wan, wimax;
    WimaxCallback callback;
} card;

static const char *env_str(const char *name, const char *def)
{
    const char *v = getenv(name);
    return v && *v ? v : def;
}

static int env_int(const char *name, int def)
{
    const char *v = getenv(name);
    return v && *v ? atoi(v) : def;
}

static void load(void)
{
    const char *radio = env_str("WANCOM_RADIO", "on");
    const char *sim = env_str("WANCOM_SIM", "ready");

    memset(&card, 0, sizeof card);
    card.hwid = env_int("WANCOM_HWID", 106);
    card.gsm = env_int("WANCOM_GSM", 1) != 0;
    card.carrier = env_int("WANCOM_CARRIER", card.gsm ? 100 : 2);
    card.mccmnc = env_int("WANCOM_MCCMNC", 310990);
    card.signal = env_int("WANCOM_SIGNAL", 80);
    card.activated = env_int("WANCOM_ACTIVATED", 1) ? ACTIVATED : NOT_ACTIVATED;
    card.wan.present = card.hwid != 0;
    card.wan.radio = !strcmp(radio, "off") ? RADIO_OFF : !strcmp(radio, "hwoff") ? RADIO_HW_OFF : RADIO_ON;
    card.wimax.present = env_int("WANCOM_WIMAX", 0) != 0;
    card.wimax.radio = RADIO_ON;
    snprintf(card.pin, sizeof card.pin, "%s", env_str("WANCOM_PIN", "1234"));
    snprintf(card.puk, sizeof card.puk, "%s", env_str("WANCOM_PUK", "12345678"));
    snprintf(card.apn, sizeof card.apn, "%s", env_str("WANCOM_APN", ""));
    card.sim = !strcmp(sim, "pin") ? SIM_LOCKED : !strcmp(sim, "puk") ? SIM_PIN1_BLOCKED
             : !strcmp(sim, "absent") ? SIM_NOT_INSERTED : SIM_OK;
    card.pin_enabled = card.sim == SIM_LOCKED || card.sim == SIM_PIN1_BLOCKED;
    card.pin_retries = card.sim == SIM_PIN1_BLOCKED ? 0 : PIN_TRIES;
    card.puk_retries = PUK_TRIES;
    card.prl = card.gsm ? 0 : 1;
    card.prov_state = card.activated == ACTIVATED ? 0 : 1;   /* complete / no session yet */
    card.loaded = 1;
}

static void ensure(void)
{
    if (!card.loaded)
        load();
}

void WancomStandInReset(void)
{
    load();
}

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static void put(wchar16 *dst, size_t cap, const char *src)
{
    size_t i = 0;
    for (; src[i] && i + 1 < cap; i++)
        dst[i] = (unsigned char)src[i];
    dst[i] = 0;
}

/* Compares a UTF-16 string with an ASCII one. */
static int same(const wchar16 *w, const char *s)
{
    for (; *w && *s; w++, s++)
        if (*w != (unsigned char)*s)
            return 0;
    return *w == 0 && *s == 0;
}

static void event(struct link *l, int ev)
{
    if (l == &card.wimax && card.callback)
        card.callback(ev);
}

/* What the link answers when asked whether it is ready; WC_WANCON_READY when it can work. */
static int ready_code(struct link *l)
{
    if (!l->present)
        return WC_ERR_DEVICE_NOT_FOUND;
    if (!l->initialized)
        return WC_WANCON_NEED_INITIALIZE;
    if (l->radio != RADIO_ON)
        return WC_ERR_DEVICE_SWITCH_OFF;
    return WC_WANCON_READY;
}

/* 0 when the card is there and initialized, else the code that says why not. */
static int opened(struct link *l)
{
    int rc = ready_code(l);
    return rc == WC_WANCON_READY || rc == WC_ERR_DEVICE_SWITCH_OFF ? WC_SUCCESS : rc;
}

/* 0 when the SIM can be asked for a code; else the code that says why not. */
static int sim_reachable(void)
{
    int rc = opened(&card.wan);
    if (rc)
        return rc;
    if (!card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    if (card.sim == SIM_NOT_INSERTED)
        return WC_SIM_NOT_INSERTED;
    if (card.sim == SIM_PIN1_BLOCKED)
        return WC_SIM_BLOCKED;
    return WC_SUCCESS;
}

/* 0 when the SIM is unlocked (or the card has none to unlock, CDMA). */
static int sim_unlocked(void)
{
    if (!card.gsm)
        return WC_SUCCESS;
    switch (card.sim) {
    case SIM_OK: return WC_SUCCESS;
    case SIM_NOT_INSERTED: return WC_SIM_NOT_INSERTED;
    case SIM_LOCKED: return WC_SIM_PIN_REQUIRED;
    default: return WC_SIM_BLOCKED;
    }
}

/* Checks a PIN; a wrong one costs a retry and the SIM blocks at zero. */
static int check_pin(const char *pin, int must_be_unlocked)
{
    int rc = sim_reachable();
    if (rc)
        return rc;
    if (must_be_unlocked && card.sim == SIM_LOCKED)
        return WC_SIM_PIN_REQUIRED;
    if (!pin || strcmp(pin, card.pin)) {
        if (--card.pin_retries <= 0) {
            card.pin_retries = 0;
            card.sim = SIM_PIN1_BLOCKED;
        }
        return WC_SIM_PIN_CODE_NOT_VALID;
    }
    card.pin_retries = PIN_TRIES;
    return WC_SUCCESS;
}

static void disconnect(struct link *l)
{
    if (l->connected) {
        l->connected = 0;
        event(l, CB_DISCONNECT);
    }
}

static void set_radio(struct link *l, int radio)
{
    l->radio = radio;
    if (radio != RADIO_ON)
        disconnect(l);
    event(l, radio == RADIO_ON ? CB_RADIO_ON : CB_RADIO_OFF);
}

static void network_name(wchar16 *dst, size_t cap, struct link *l)
{
    char name[64];
    if (l == &card.wimax)
        snprintf(name, sizeof name, "Simulated WiMAX");
    else if (card.gsm)
        snprintf(name, sizeof name, "Simulated Network %d", card.mccmnc);
    else
        snprintf(name, sizeof name, "Simulated Network");
    put(dst, cap, name);
}

/* The answer of a call to a link: found, or no such device. */
static int present(struct link *l)
{
    return l->present ? WC_SUCCESS : WC_ERR_DEVICE_NOT_FOUND;
}

static void fill_status(struct link *l, WC_CONNECTION_STATUS *st)
{
    int on = l->present && l->radio == RADIO_ON && card.signal > 0;
    memset(st, 0, sizeof *st);
    st->nConnectionState = l->connected ? CONNECTED : NOT_CONNECTED;
    st->nDeviceState = ready_code(l);
    st->nRadioState = l->radio;
    st->nRoamingMode = 0;   /* home network */
    if (on) {
        st->sSignalInfo.nSignalPerc = card.signal;
        st->sSignalInfo.nSignalbar = (card.signal + 19) / 20;
        st->sSignalInfo.nSignalDbm = -113 + card.signal * 62 / 100;
        st->nCoverageMode = l == &card.wimax ? 0x20 : card.gsm ? 0x14 : 0x04;   /* WIMAX_1, GSM_HSPA, EVDO_REV_A */
        network_name(st->strNetworkName, 512, l);
    }
    if (l->connected) {
        double t = now() - l->since;
        st->nConnectionTime = (double)(long)t;
        st->nBytesSent = (double)(long)(t * 2000);
        st->nBytesReceived = (double)(long)(t * 16000);
    }
}

static void fill_card(struct link *l, WC_CARD_INFO *ci)
{
    char buf[64];
    memset(ci, 0, sizeof *ci);
    if (!l->present)
        return;
    ci->nIsGSM = l == &card.wan && card.gsm;
    ci->nCarrierID = l == &card.wimax ? 500 : card.carrier;
    ci->nPRLVersion = card.prl;
    ci->nActivationState = card.activated;
    if (!ci->nIsGSM) {
        ci->nESN = 0x5a12ab34;
        put(ci->strESN, 80, "5A12AB34");
        ci->nHomeSID = 4139;
        ci->nHomeNID = 65535;
        put(ci->strPhoneNumber, 80, "5550100");
    } else {
        put(ci->strImei, 80, "359999000000017");
        if (card.sim == SIM_OK) {
            int n = snprintf(buf, sizeof buf, "%d", card.mccmnc);
            snprintf(buf + n, sizeof buf - n, "%0*d", 15 - n, 1);   /* MCC/MNC + MSIN, 15 digits */
            put(ci->strImsi, 80, buf);
            put(ci->strIccId, 512, "8901999000000000017");
            put(ci->strPhoneNumber, 80, "5550100");
        }
    }
    put(ci->strDriverVersion, 80, "1.0.0.0");
    snprintf(buf, sizeof buf, "1.0.%d stand-in", card.fw_type);
    put(ci->strFirmwareVersion, 80, buf);
}

/* ---- WWAN card ---- */

int WcInitialize(int32_t bIsResume)
{
    ensure();
    (void)bIsResume;
    if (!card.wan.present)
        return WC_ERR_DEVICE_NOT_FOUND;
    card.wan.initialized = 1;
    return WC_SUCCESS;
}

/* iFlag 0 resets the device (radio off), 1 keeps the radio on. */
int WcRelease(int iFlag)
{
    ensure();
    if (!card.wan.present)
        return WC_ERR_DEVICE_NOT_FOUND;
    disconnect(&card.wan);
    if (card.wan.radio != RADIO_HW_OFF)
        card.wan.radio = iFlag == 1 ? RADIO_ON : RADIO_OFF;
    card.wan.initialized = 0;
    return WC_SUCCESS;
}

int WcIsReady(void)
{
    ensure();
    return ready_code(&card.wan);
}

int WcGetHwID(int32_t *hwid)
{
    ensure();
    *hwid = card.hwid;
    return WC_SUCCESS;
}

int WcGetVendorID(int32_t *vendorid)
{
    ensure();
    switch (card.carrier) {   /* VENDOR_ID of the carrier the card is made for */
    case 5: *vendorid = 1; break;
    case 101: *vendorid = 3; break;
    case 201: *vendorid = 4; break;
    case 4: *vendorid = 5; break;
    case 115: *vendorid = 6; break;
    default: *vendorid = card.carrier >= 102 && card.carrier <= 114 ? 2 : 0; break;
    }
    return present(&card.wan);
}

int WcIsGSM(int32_t *nIsGSM)
{
    ensure();
    *nIsGSM = card.wan.present && card.gsm;
    return present(&card.wan);
}

int WcGetCarrierID(int32_t *carrierid)
{
    ensure();
    *carrierid = card.wan.present ? card.carrier : 0;
    return present(&card.wan);
}

/* The card's driver runs on no Windows here. */
int WcGetOSVersion(int32_t *osversion)
{
    ensure();
    *osversion = 0;
    return WC_SUCCESS;
}

int WcGetRadioState(int32_t *nRadioState)
{
    ensure();
    *nRadioState = card.wan.radio;
    return present(&card.wan);
}

int WcSetRadioState(int32_t nRadioState)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wan)))
        return rc;
    if (nRadioState != RADIO_ON && nRadioState != RADIO_OFF)
        return WC_ERR_INVALID_PARAM;
    if (card.wan.radio == RADIO_HW_OFF)
        return WC_ERR_DEVICE_SWITCH_OFF;
    set_radio(&card.wan, nRadioState);
    return WC_SUCCESS;
}

int WcGetSIMStatus(int32_t *nSIMState, int32_t *iEnableSimPin, int32_t *nRetryCount)
{
    int rc;
    ensure();
    *nSIMState = 3;   /* unknown */
    *iEnableSimPin = 0;
    *nRetryCount = 0;
    if ((rc = opened(&card.wan)))
        return rc;
    if (!card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    *nSIMState = card.sim;
    *iEnableSimPin = card.pin_enabled;
    *nRetryCount = card.sim == SIM_PIN1_BLOCKED ? card.puk_retries : card.pin_retries;
    return WC_SUCCESS;
}

int WcVerifySim(const char *szSimPin)
{
    int rc;
    ensure();
    if ((rc = check_pin(szSimPin, 0)))
        return rc;
    card.sim = SIM_OK;
    return WC_SUCCESS;
}

int WcEnableSimPin(const char *szSimPin)
{
    int rc;
    ensure();
    if ((rc = check_pin(szSimPin, 1)))
        return rc;
    card.pin_enabled = 1;
    return WC_SUCCESS;
}

int WcDisableSimPin(const char *szSimPin)
{
    int rc;
    ensure();
    if ((rc = check_pin(szSimPin, 1)))
        return rc;
    card.pin_enabled = 0;
    return WC_SUCCESS;
}

int WcChangeSimPin(const char *szSimPin, const char *szSimPin2)
{
    int rc;
    ensure();
    if (!szSimPin2 || !*szSimPin2)
        return WC_ERR_INVALID_PARAM;
    if ((rc = check_pin(szSimPin, 1)))
        return rc;
    snprintf(card.pin, sizeof card.pin, "%s", szSimPin2);
    return WC_SUCCESS;
}

/* Takes the PUK and a new PIN; a wrong PUK costs a retry, and at zero the SIM stays blocked. */
int WcUnBlockSim(const char *szSimBlockCode, const char *szSimPin)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wan)))
        return rc;
    if (!card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    if (card.sim == SIM_NOT_INSERTED)
        return WC_SIM_NOT_INSERTED;
    if (card.sim != SIM_PIN1_BLOCKED)
        return WC_SIM_PIN_NOT_REQUIRED;
    if (card.puk_retries == 0)
        return WC_SIM_BLOCKED;
    if (!szSimPin || !*szSimPin)
        return WC_ERR_INVALID_PARAM;
    if (!szSimBlockCode || strcmp(szSimBlockCode, card.puk)) {
        card.puk_retries--;
        return card.puk_retries ? WC_SIM_UNBLOCK_CODE_NOT_VALID : WC_SIM_BLOCKED;
    }
    snprintf(card.pin, sizeof card.pin, "%s", szSimPin);
    card.sim = SIM_OK;
    card.pin_enabled = 1;
    card.pin_retries = PIN_TRIES;
    card.puk_retries = PUK_TRIES;
    return WC_SUCCESS;
}

/* The SIM's MCC/MNC, readable once the SIM is unlocked. */
int WcGetSIMInfo(int32_t *nMccMnc)
{
    int rc;
    ensure();
    *nMccMnc = 0;
    if ((rc = opened(&card.wan)))
        return rc;
    if (!card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    if ((rc = sim_unlocked()))
        return rc;
    *nMccMnc = card.mccmnc;
    return WC_SUCCESS;
}

/* The SIM's MCC/MNC and the carrier type of the firmware image on the card. */
int WcGetCarrierSIMInfo(int32_t *nMccMnc, int32_t *fwType)
{
    ensure();
    *fwType = card.fw_type;
    return WcGetSIMInfo(nMccMnc);
}

int WcUpdateFW(int nMode)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wan)))
        return rc;
    if (nMode < 0 || nMode > 9)
        return WC_ERR_INVALID_PARAM;
    disconnect(&card.wan);
    card.fw_type = nMode;
    return WC_SUCCESS;
}

int WcConnect(WC_CONNECTION_SETTING *wcConnectSetting)
{
    int rc;
    ensure();
    rc = ready_code(&card.wan);
    if (rc != WC_WANCON_READY)
        return rc;
    if ((rc = sim_unlocked()))
        return rc;
    if (card.signal <= 0)
        return WC_WANCON_FAILED;   /* no coverage */
    if (card.gsm && card.apn[0] && !same(wcConnectSetting->strGsmApn, card.apn))
        return WC_WANCON_FAILED;   /* the network refuses the APN */
    card.wan.settings = *wcConnectSetting;
    card.wan.connected = 1;
    card.wan.since = now();
    return WC_SUCCESS;
}

int WcDisconnect(void)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wan)))
        return rc;
    disconnect(&card.wan);
    return WC_SUCCESS;
}

/* The status calls of the WWAN card and of the WiMAX radio: the same answers from either link. */
static int link_status(struct link *l, WC_CONNECTION_STATUS *wcStatus)
{
    ensure();
    fill_status(l, wcStatus);
    return present(l);
}

static int link_signal(struct link *l, WC_SIGNAL_INFO *wcSignalInfo)
{
    WC_CONNECTION_STATUS st;
    int rc = link_status(l, &st);
    *wcSignalInfo = st.sSignalInfo;
    return rc;
}

static int link_coverage(struct link *l, WC_COVERAGE_STATUS *sCoverageStatus)
{
    WC_CONNECTION_STATUS st;
    int rc = link_status(l, &st);
    memset(sCoverageStatus, 0, sizeof *sCoverageStatus);
    sCoverageStatus->nDeviceState = st.nDeviceState;
    sCoverageStatus->ncoverageMode = st.nCoverageMode;
    sCoverageStatus->nRoamingMode = st.nRoamingMode;
    memcpy(sCoverageStatus->szNetworkName, st.strNetworkName, sizeof st.strNetworkName);
    return rc;
}

static int link_properties(struct link *l, WC_CARD_INFO *wcProperty)
{
    ensure();
    fill_card(l, wcProperty);
    return present(l);
}

int WcGetConnectionStatus(WC_CONNECTION_STATUS *wcStatus) { return link_status(&card.wan, wcStatus); }
int WcGetSignalStrength(WC_SIGNAL_INFO *wcSignalInfo) { return link_signal(&card.wan, wcSignalInfo); }
int WcGetServiceCoverage(WC_COVERAGE_STATUS *sCoverageStatus) { return link_coverage(&card.wan, sCoverageStatus); }
int WcGetWanProperties(WC_CARD_INFO *wcProperty) { return link_properties(&card.wan, wcProperty); }

int WcGetDiagnosticsInfo(WC_DIAGNOSTIC_INFO *info)
{
    int32_t sim, enabled, retries;
    ensure();
    memset(info, 0, sizeof *info);
    fill_card(&card.wan, &info->sWanCardInfo);
    fill_status(&card.wan, &info->sConnectionStatus);
    WcGetSIMStatus(&sim, &enabled, &retries);
    info->eSimStatus = sim;
    put(info->strBootVersion, 512, "1.0");
    put(info->strFirmwareBuildDate, 512, "2009-01-01");
    return present(&card.wan);
}

int WcGetActivationState(int32_t *nActivationState)
{
    ensure();
    *nActivationState = card.wan.present ? card.activated : 2;   /* activation unknown */
    return present(&card.wan);
}

int WcGetPrlVersion(int32_t *pPrlVersion)
{
    int rc;
    ensure();
    *pPrlVersion = 0;
    if ((rc = opened(&card.wan)))
        return rc;
    if (card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    *pPrlVersion = card.prl;
    return WC_SUCCESS;
}

/* Fetches the roaming list (PRL) from the network: a newer version. */
int WcUpdateNetworkParams(void)
{
    int rc;
    ensure();
    rc = ready_code(&card.wan);
    if (rc != WC_WANCON_READY)
        return rc;
    if (card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    card.prl++;
    return WC_SUCCESS;
}

/* Over-the-air provisioning of a CDMA card; the session's state and failure reason are kept. */
int WcProvisionWanCard(int32_t *provisionError)
{
    int rc;
    ensure();
    *provisionError = 0;
    if ((rc = opened(&card.wan)))
        return rc;
    if (card.gsm)
        return WC_ERR_NOT_SUPPORTED;
    if (card.wan.radio != RADIO_ON) {
        card.prov_state = 2;      /* failed */
        card.prov_failure = 1;    /* network unavailable */
        *provisionError = card.prov_failure;
        return WC_ERR_GENERAL;
    }
    card.prov_state = 0;          /* complete, info available */
    card.prov_failure = 0;
    card.activated = ACTIVATED;
    card.prl++;
    return WC_SUCCESS;
}

int WcGetProvisioningStatus(int32_t *pSessionState, int32_t *pFailureReason)
{
    int rc;
    ensure();
    *pSessionState = card.prov_state;
    *pFailureReason = card.prov_failure;
    if ((rc = opened(&card.wan)))
        return rc;
    return card.gsm ? WC_ERR_NOT_SUPPORTED : WC_SUCCESS;
}

/* 0 = automatic, 1 = manual network selection. */
int WcSetNICMode(int nMode)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wan)))
        return rc;
    if (nMode != 0 && nMode != 1)
        return WC_ERR_INVALID_PARAM;
    card.nic_mode = nMode;
    return WC_SUCCESS;
}

int WcSetWanMonitorMode(void)
{
    ensure();
    card.monitor_mode = 1;
    return present(&card.wan);
}

int WcResetWanMonitorMode(void)
{
    ensure();
    card.monitor_mode = 0;
    return present(&card.wan);
}

/* Records the Windows WWAN profile it is asked to create: one line in WANCOM_PROFILE_LOG. */
int WcCreateWindowsWwanProfile(const char *sProfileName, int isGsm, int mccMnc,
                               const char *szGsmApn, const char *szGsmUserName, const char *szGsmPwd)
{
    FILE *f = fopen(env_str("WANCOM_PROFILE_LOG", "wancom-profiles.log"), "a");
    if (!f)
        return WC_ERR_GENERAL;
    fprintf(f, "profile=%s gsm=%d mccmnc=%d apn=%s user=%s password=%s\n",
            sProfileName ? sProfileName : "", isGsm, mccMnc, szGsmApn ? szGsmApn : "",
            szGsmUserName ? szGsmUserName : "", szGsmPwd && *szGsmPwd ? "(set)" : "");
    fclose(f);
    return WC_SUCCESS;
}

/* ---- WiMAX radio ---- */

void RegisterEventNotificationCallback(WimaxCallback lpfn)
{
    ensure();
    card.callback = lpfn;
    if (lpfn)
        lpfn(CB_REGISTERED);
}

void UnregisterEventNotificationCallback(void)
{
    ensure();
    card.callback = NULL;
}

int WcWiMaxInitialize(void)
{
    ensure();
    if (!card.wimax.present)
        return WC_ERR_DEVICE_NOT_FOUND;
    card.wimax.initialized = 1;
    return WC_SUCCESS;
}

int WcWiMaxRelease(int iFlag)
{
    ensure();
    if (!card.wimax.present)
        return WC_ERR_DEVICE_NOT_FOUND;
    disconnect(&card.wimax);
    card.wimax.radio = iFlag == 1 ? RADIO_ON : RADIO_OFF;
    card.wimax.initialized = 0;
    return WC_SUCCESS;
}

int WcWiMaxIsReady(void)
{
    ensure();
    return ready_code(&card.wimax);
}

int WcWiMaxConnect(WC_CONNECTION_SETTING *wcConnectSetting)
{
    int rc;
    ensure();
    rc = ready_code(&card.wimax);
    if (rc != WC_WANCON_READY)
        return rc;
    card.wimax.settings = *wcConnectSetting;
    card.wimax.connected = 1;
    card.wimax.since = now();
    event(&card.wimax, CB_CONNECT);
    return WC_SUCCESS;
}

int WcWiMaxDisconnect(void)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wimax)))
        return rc;
    disconnect(&card.wimax);
    return WC_SUCCESS;
}

int WcWiMaxGetConnectState(int32_t *nConnectState)
{
    ensure();
    *nConnectState = card.wimax.connected ? CONNECTED : NOT_CONNECTED;
    return present(&card.wimax);
}

int WcWiMaxGetConnectionStatus(WC_CONNECTION_STATUS *wcStatus) { return link_status(&card.wimax, wcStatus); }
int WcWiMaxGetSignalStrength(WC_SIGNAL_INFO *wcSignalInfo) { return link_signal(&card.wimax, wcSignalInfo); }
int WcWiMaxGetServiceCoverage(WC_COVERAGE_STATUS *sCoverageStatus) { return link_coverage(&card.wimax, sCoverageStatus); }
int WcWiMaxGetProperties(WC_CARD_INFO *wcProperty) { return link_properties(&card.wimax, wcProperty); }

int WcWiMaxGetDiagnosticsInfo(WC_DIAGNOSTIC_INFO *info)
{
    ensure();
    memset(info, 0, sizeof *info);
    fill_card(&card.wimax, &info->sWanCardInfo);
    fill_status(&card.wimax, &info->sConnectionStatus);
    info->eSimStatus = 3;   /* no SIM on this radio */
    put(info->strBootVersion, 512, "1.0");
    put(info->strFirmwareBuildDate, 512, "2009-01-01");
    return present(&card.wimax);
}

int WcWiMaxGetActivationState(int32_t *nActivationState)
{
    ensure();
    *nActivationState = card.wimax.present ? card.activated : 2;
    return present(&card.wimax);
}

int WcWiMaxGetRadioState(int32_t *nRadioState)
{
    ensure();
    *nRadioState = card.wimax.radio;
    return present(&card.wimax);
}

int WcWiMaxSetRadioState(int32_t nRadioState)
{
    int rc;
    ensure();
    if ((rc = opened(&card.wimax)))
        return rc;
    if (nRadioState != RADIO_ON && nRadioState != RADIO_OFF)
        return WC_ERR_INVALID_PARAM;
    set_radio(&card.wimax, nRadioState);
    return WC_SUCCESS;
}

int WcWiMaxPerformWideScan(void)
{
    int rc;
    ensure();
    rc = ready_code(&card.wimax);
    if (rc != WC_WANCON_READY)
        return rc;
    card.nsp_next = 0;
    event(&card.wimax, CB_WIDESCAN_COMPLETED);
    return WC_SUCCESS;
}

/* Hands out the networks in range one per call; bMoreNetworks says whether another follows. */
int WcWiMaxGetAvailableNetworks(WC_WIMAX_API_NSP_INFO *pNSPInfo, int32_t *iCallerID, int32_t *bMoreNetworks)
{
    static const struct { const char *name; uint32_t id; uint8_t rssi, cinr; int32_t type; } nsp[] = {
        { "Simulated WiMAX", 1, 60, 20, 0 },            /* home */
        { "Simulated WiMAX Partner", 2, 40, 12, 1 },    /* partner */
    };
    int rc;
    ensure();
    rc = ready_code(&card.wimax);
    *bMoreNetworks = 0;
    *iCallerID = ++card.nsp_requests;
    if (rc != WC_WANCON_READY)
        return rc;
    memset(pNSPInfo, 0, sizeof *pNSPInfo);
    pNSPInfo->structureSize = sizeof *pNSPInfo;
    put(pNSPInfo->NSPName, 129, nsp[card.nsp_next].name);
    pNSPInfo->NSPid = nsp[card.nsp_next].id;
    pNSPInfo->RSSI = nsp[card.nsp_next].rssi;
    pNSPInfo->CINR = nsp[card.nsp_next].cinr;
    pNSPInfo->networkType = nsp[card.nsp_next].type;
    card.nsp_next = (card.nsp_next + 1) % 2;
    *bMoreNetworks = card.nsp_next != 0;
    return WC_SUCCESS;
}
