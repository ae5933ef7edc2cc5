/*
 * Stand-in for Board1077.dll, the native driver of the COFDM board (Board1077 in Solvelix.BoardsAndChips.Board1077): the
 * functions Board1077.NativeMethods calls; built with device.c into libBoard1077.so.
 *
 * The card always demodulates COFDM. It locks when the tuner is within 250 kHz of a listed
 * COFDM channel whose constellation, code rate and guard interval do not contradict the ones
 * set (HardwareDefault and Invalid contradict nothing); GetLockStatus then reads 2 (Locked),
 * else 0. The parameter getters read what the locked channel's list entry gives, else what
 * was set.
 */
#include "device.h"

#include <math.h>

#define CARRIER_FIRST 100
#define CARRIER_LAST 6000
#define CARRIER_STEP 100
/* The client tunes the board 434.5 kHz below the frequency whose narrowband level it reads
   (OFFSET_COFDM of its spectrum sweep). */
#define NB_OFFSET -434500

const int board_number = 1077;

static int param(int32_t index, int which)
{
	CARD(index, PARAM_INVALID);
	reading_t r = card_read(c);
	return cofdm_param(c, &r, which);
}

static void set_param(int32_t index, int which, uint8_t value)
{
	CARD(index, );
	c->param[which] = value;
}

EXPORT BOOL B1077Initialize(int32_t index)
{
	if (!card_open(index))
		return 0;
	card_at(index)->mod = MOD_COFDM;
	return 1;
}

EXPORT BOOL B1077Uninitialize(int32_t index) { return card_close(index); }
EXPORT BOOL B1077DoesExist(int32_t index) { return card_exists(index); }
EXPORT int32_t B1077GetCardIndex(int64_t serial) { return card_index(serial); }

EXPORT BOOL B1077GetSerialNumber(int32_t index, int64_t *serial) { return card_serial(index, serial); }
EXPORT BOOL B1077GetCalTime(int32_t index, int64_t *time) { return card_caltime(index, time); }
EXPORT BOOL B1077RegisterRecordProgressHandle(int32_t index, progress_cb cb) { return card_register_progress(index, cb); }
EXPORT BOOL B1077RegisterRecordStatusHandle(int32_t index, status_cb cb) { return card_register_status(index, cb); }
EXPORT BOOL B1077RegisterCommunicationErrorHandle(int32_t index, error_cb cb) { return card_register_error(index, cb); }
EXPORT BOOL B1077RegisterFrequencyHandle(int32_t index, frequency_cb cb) { return card_register_frequency(index, cb); }

EXPORT int32_t B1077GetTunerFrequencyHz(int32_t index) { CARD(index, 0); return c->freq; }

EXPORT void B1077SetTunerFrequencyHz(int32_t index, int64_t frequency)
{
	CARD(index, );
	c->freq = (int)frequency;
	c->nb_freq = c->freq - NB_OFFSET;
}

EXPORT int32_t B1077GetLockStatus(int32_t index) { CARD(index, 0); return card_read(c).locked ? 2 : 0; }

EXPORT uint8_t B1077GetChannelBandwidth(int32_t index) { return (uint8_t)param(index, P_BANDWIDTH); }
EXPORT void B1077SetChannelBandwidth(int32_t index, uint8_t v) { set_param(index, P_BANDWIDTH, v); }
EXPORT uint8_t B1077GetFftMode(int32_t index) { return (uint8_t)param(index, P_FFT); }
EXPORT void B1077SetFftMode(int32_t index, uint8_t v) { set_param(index, P_FFT, v); }
EXPORT uint8_t B1077GetChannelGuard(int32_t index) { return (uint8_t)param(index, P_GUARD); }
EXPORT void B1077SetChannelGuard(int32_t index, uint8_t v) { set_param(index, P_GUARD, v); }
EXPORT uint8_t B1077GetChannelConstellation(int32_t index) { return (uint8_t)param(index, P_CONSTELLATION); }
EXPORT void B1077SetChannelConstellation(int32_t index, uint8_t v) { set_param(index, P_CONSTELLATION, v); }
EXPORT uint8_t B1077GetChannelCoderate(int32_t index) { return (uint8_t)param(index, P_CODERATE); }
EXPORT void B1077SetChannelCoderate(int32_t index, uint8_t v) { set_param(index, P_CODERATE, v); }
EXPORT uint8_t B1077GetChannelHierarchy(int32_t index) { return (uint8_t)param(index, P_HIERARCHY); }
EXPORT void B1077SetChannelHierarchy(int32_t index, uint8_t v) { set_param(index, P_HIERARCHY, v); }
EXPORT uint8_t B1077GetChannelMirror(int32_t index) { return (uint8_t)param(index, P_MIRROR); }
EXPORT void B1077SetChannelMirror(int32_t index, uint8_t v) { set_param(index, P_MIRROR, v); }
EXPORT uint8_t B1077GetChannelPriority(int32_t index) { return (uint8_t)param(index, P_PRIORITY); }
EXPORT void B1077SetChannelPriority(int32_t index, uint8_t v) { set_param(index, P_PRIORITY, v); }
EXPORT uint8_t B1077GetChannelClassification(int32_t index) { return (uint8_t)param(index, P_CLASSIFICATION); }

EXPORT uint8_t B1077SetChannelClassification(int32_t index, uint8_t v)
{
	set_param(index, P_CLASSIFICATION, v);
	return (uint8_t)param(index, P_CLASSIFICATION);
}

/* Parameters take effect as they are set; these report whether the card is there. */
EXPORT uint8_t B1077SetChannelParameters(int32_t index) { return card_at(index) != NULL; }
EXPORT uint8_t B1077GetChannelParameters(int32_t index) { return card_at(index) != NULL; }

EXPORT BOOL B1077GetSignalQuality(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	count_errors(c, &r);
	return 1;
}

/* Board1077.Mer adds (MER - 15) / 3 to this, which gives back the channel's MER. */
EXPORT double B1077GetMER(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return r.locked ? (3 * r.mer + 15) / 4 : 0;
}

EXPORT double B1077GetPreVitberBiBER(int32_t index) { CARD(index, 0); return c->pre_ber; }
EXPORT double B1077GetPostVitberBiBER(int32_t index) { CARD(index, 0); return c->post_ber; }
EXPORT int16_t B1077GetPacketError(int32_t index) { CARD(index, 0); return c->perr; }

EXPORT BOOL B1077GetSymbols(int32_t index, int16_t *symbols, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return fill_symbols(c, &r, symbols, length);
}

/* One carrier per call, CARRIER_FIRST to CARRIER_LAST and round again: the carrier in the low
   16 bits, its SNR in tenths of a dB in the high 16 bits. */
EXPORT int32_t B1077GetSnr(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	c->snr_carrier = c->snr_carrier >= CARRIER_FIRST && c->snr_carrier < CARRIER_LAST ?
		c->snr_carrier + CARRIER_STEP : CARRIER_FIRST;
	return (int32_t)((uint32_t)lrint(r.mer * 10) << 16) | c->snr_carrier;
}

EXPORT double B1077GetChannelLevel(int32_t index) { CARD(index, 0); return card_read(c).level; }
EXPORT double B1077GetNbLevel(int32_t index) { CARD(index, 0); return level_at(c->nb_freq, c->param[P_BANDWIDTH]); }
EXPORT int16_t B1077GetAdcNbRssi(int32_t index) { CARD(index, 0); return (int16_t)level_at(c->nb_freq, c->param[P_BANDWIDTH]); }
EXPORT int16_t B1077GetAdcWbRssi(int32_t index) { CARD(index, 0); return (int16_t)card_read(c).level; }
EXPORT int16_t B1077GetAdcTunerAGC(int32_t index) { CARD(index, 0); return agc_reading(c, c->freq); }
EXPORT int16_t B1077GetAdcFineAGC(int32_t index) { CARD(index, 0); return 0; }	/* the IF stage is not used */
EXPORT int16_t B1077GetAdcTemperature(int32_t index) { CARD(index, 0); return (int16_t)list_temperature(); }
EXPORT int16_t B1077GetAdcVoltage(int32_t index) { CARD(index, 0); return 0; }	/* no supply sensor */
EXPORT BOOL B1077DacSetAGC(int32_t index, int16_t level) { CARD(index, 0); return level >= 0 && level <= 255; }
EXPORT BOOL B1077GetIoRfAttenuation(int32_t index) { CARD(index, 0); return c->atten; }
EXPORT void B1077SetIoRfAttenuation(int32_t index, BOOL on) { CARD(index, ); c->atten = on != 0; }
EXPORT BOOL B1077GetIoExtAGC(int32_t index) { CARD(index, 0); return c->ext_agc; }
EXPORT BOOL B1077SetIoExtAGC(int32_t index, BOOL on) { CARD(index, 0); c->ext_agc = on != 0; return 1; }

/* The stand-in holds no calibration tables to write. */
EXPORT BOOL B1077SetCalData(int32_t index, int32_t table, int32_t i1, int32_t i2, int16_t value, int16_t password) { return 0; }
EXPORT BOOL B1077SaveCalData(int32_t index) { return 0; }

/* The stand-in is never activated: it refuses every activation file. */
EXPORT BOOL B1077DongleBoard(int32_t index, const char *xml) { return 0; }
EXPORT BOOL B1077IsDongled(int32_t index) { return 0; }

EXPORT void B1077Versions(int32_t index, int32_t *dll, int32_t *driver, int32_t *xilinx) { card_versions(dll, driver, xilinx); }

EXPORT BOOL B1077ExecuteRecord(int32_t index, const char *file, int64_t packets)
{
	CARD(index, 0);
	return record_start(c, file, packets);
}

EXPORT BOOL B1077ExecuteStop(int32_t index) { CARD(index, 0); record_stop(c); return 1; }

EXPORT int32_t B1077GetBitRate(int32_t index) { return card_bit_rate(index); }

EXPORT uint8_t B1077StatisticsPollingEnable(int32_t index, BOOL on) { CARD(index, 0); c->polling = on != 0; return 1; }
EXPORT uint8_t B1077IsStatisticsPollingEnabled(int32_t index) { CARD(index, 0); return (uint8_t)c->polling; }
