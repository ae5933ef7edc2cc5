/*
 * Stand-in for Board1187.dll, the native driver of the DTU-236A board (Board1187 in Solvelix.BoardsAndChips.Board1187): the
 * functions Board1187 calls through Dtu236A.NativeMethods; built with device.c into
 * libBoard1187.so.
 *
 * Acquire codes are ModulationType values. The demodulator locks when the tuner is within
 * 250 kHz of a listed channel of the acquired modulation; FLock and RLock then read true.
 * Levels are read at the measurement frequency, which follows the tuner until
 * SetMeasurementFrequency moves it. The narrowband level is read where the client expects it:
 * 2.7 MHz below the tuner (the client tunes 2.7 MHz above the frequency it reads, as for the
 * other boards) and 2.7 MHz above a measurement frequency (its sweep sets that PILOT_OFFSET
 * below the frequency it reads). The board's three calibration EEPROMs (I2C 0xA8, 0xAA, 0xAE)
 * hold curves that turn the RF AGC reading (device.c, agc_reading) back into dBmV.
 */
#include "device.h"

#include <math.h>
#include <stdlib.h>
#include <string.h>

#define EEPROM_SIZE 256
#define CALIBRATION_OFFSET 0x80
#define PILOT_DB 11.3	/* the ATSC pilot sits this far below the channel power */
#define NB_OFFSET 2700000

const int board_number = 1187;

static const uint8_t eeproms[] = { 0xA8, 0xAA, 0xAE };
/* the demodulator's tap memories, bytes */
static const uint32_t tap_bytes[] = { 768, 1056, 1056 };

typedef struct {
	uint8_t data[sizeof eeproms * EEPROM_SIZE];
	size_t at;
} image_t;

static void put(image_t *im, const void *value, size_t size)
{
	memcpy(im->data + im->at, value, size);
	im->at += size;
}

static void put_i16(image_t *im, int16_t v) { put(im, &v, sizeof v); }
static void put_i32(image_t *im, int32_t v) { put(im, &v, sizeof v); }
static void put_f32(image_t *im, float v) { put(im, &v, sizeof v); }

/* One RF curve segment from AGC reading low to high: three points on the AGC's own line. */
static void put_segment(image_t *im, int16_t low, int16_t high)
{
	put_i16(im, low);
	put_i16(im, high);
	put_i16(im, 20);
	put_i32(im, 3);
	for (int k = 0; k < 3; k++) {
		int16_t agc = (int16_t)(low + (high - low) * k / 2);

		put_i16(im, agc);
		put_f32(im, (float)(AGC_ZERO_DBMV + agc / AGC_CODES_PER_DB));
	}
}

/* The calibration as Board1187 reads it: version bytes (calibration 1, frequency set 3, curve
   fit 1), the calibration time, and two frequency sets with the same two RF segments, no IF
   and no falling curves (which the reader then copies from the rising ones). */
static void calibration_image(card_t *c, image_t *im)
{
	static const uint8_t version[] = { 1, 3, 1 };
	static const int32_t frequencies[] = { 50000000, 1000000000 };
	int64_t caltime = device_caltime(c->serial);

	memset(im, 0, sizeof *im);
	im->at = CALIBRATION_OFFSET;
	put(im, version, sizeof version);
	put(im, &caltime, sizeof caltime);
	put_i32(im, 2);
	for (int i = 0; i < 2; i++) {
		size_t start = im->at;

		put_i32(im, 0);		/* size, filled in below */
		put_i32(im, frequencies[i]);
		put_f32(im, (float)ATTENUATOR_DB);
		put_i32(im, 0);		/* IF segments */
		put_i32(im, 0);		/* IF segments, falling */
		put_i32(im, 2);		/* RF segments */
		put_segment(im, -1000, 1000);
		put_segment(im, 1000, 3000);
		put_i32(im, 0);		/* RF segments, falling */
		int32_t size = (int32_t)(im->at - start);
		memcpy(im->data + start, &size, sizeof size);
	}
}

/* The level at the measurement frequency, and the pilot of a VSB channel there. */
static double measured(card_t *c, int pilot)
{
	listed_channel ch[MAX_CHANNELS];
	double noise;
	int n;

	if (!pilot)
		return level_at(c->meas_freq, 0);
	n = list_channels(ch, MAX_CHANNELS, &noise);
	for (int i = 0; i < n; i++)
		if ((ch[i].mod == MOD_VSB8 || ch[i].mod == MOD_VSB16) &&
		    llabs(c->meas_freq - ch[i].freq) <= 3000000)
			return ch[i].level - PILOT_DB;
	return noise;
}

EXPORT uint8_t B1187Initialize(int32_t index) { return (uint8_t)card_open(index); }
EXPORT uint8_t B1187Uninitialize(int32_t index) { return (uint8_t)card_close(index); }
EXPORT uint8_t B1187DoesExist(int32_t index) { return (uint8_t)card_exists(index); }
EXPORT int32_t B1187GetCardIndex(int64_t serial) { return card_index(serial); }

EXPORT uint8_t B1187GetSerialNumber(int32_t index, int64_t *serial) { return (uint8_t)card_serial(index, serial); }
EXPORT uint8_t B1187RegisterRecordProgressHandle(int32_t index, progress_cb cb) { return (uint8_t)card_register_progress(index, cb); }
EXPORT uint8_t B1187RegisterRecordStatusHandle(int32_t index, status_cb cb) { return (uint8_t)card_register_status(index, cb); }
EXPORT uint8_t B1187RegisterCommunicationErrorHandle(int32_t index, error_cb cb) { return (uint8_t)card_register_error(index, cb); }
EXPORT uint8_t B1187RegisterFrequencyHandle(int32_t index, frequency_cb cb) { return (uint8_t)card_register_frequency(index, cb); }

EXPORT int32_t B1187GetTunerFrequencyHz(int32_t index) { CARD(index, 0); return c->freq; }

EXPORT void B1187SetTunerFrequencyHz(int32_t index, int32_t frequency)
{
	CARD(index, );
	c->freq = c->meas_freq = frequency;
	c->nb_freq = frequency - NB_OFFSET;
}

EXPORT uint8_t B1187SetMeasurementFrequency(int32_t index, int32_t frequency)
{
	CARD(index, 0);
	c->meas_freq = frequency;
	c->nb_freq = frequency + NB_OFFSET;
	return 1;
}

EXPORT uint8_t B1187InvertMeasurementSpectrum(int32_t index, BOOL invert) { CARD(index, 0); c->invert = invert != 0; return 1; }

EXPORT uint8_t B1187DemodSetAcquire(int32_t index, int16_t mode, int32_t frequency)
{
	CARD(index, 0);
	c->mod = mode;
	c->freq = c->meas_freq = frequency;
	c->nb_freq = frequency - NB_OFFSET;
	return 1;
}

EXPORT uint8_t B1187DemodSetAcquireMode(int32_t index, int16_t mode) { CARD(index, 0); c->mod = mode; return 1; }

EXPORT uint8_t B1187DemodGetStatus(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	count_errors(c, &r);
	return 1;
}

EXPORT uint8_t B1187GetDemodStatusFLock(int32_t index) { CARD(index, 0); return (uint8_t)card_read(c).locked; }
EXPORT uint8_t B1187GetDemodStatusRLock(int32_t index) { CARD(index, 0); return (uint8_t)card_read(c).locked; }

/* Board1187.Mer reads the estimate as it is, in 1/256 dB. */
EXPORT int16_t B1187GetDemodStatusEstSNR(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return r.locked ? (int16_t)lrint(r.mer * 256) : 0;
}

EXPORT int64_t B1187GetDemodStatusSymRate(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return llrint(symbol_rate(c, &r));
}

EXPORT int16_t B1187GetDemodStatusCErrors(int32_t index) { CARD(index, 0); return c->cerr; }
EXPORT int16_t B1187GetDemodStatusUErrors(int32_t index) { CARD(index, 0); return c->uerr; }
EXPORT int64_t B1187GetDemodStatusBErrors(int32_t index) { CARD(index, 0); return c->berr; }
EXPORT int16_t B1187GetDemodStatusRfAgc(int32_t index) { CARD(index, 0); return agc_reading(c, c->freq); }
EXPORT int16_t B1187GetDemodStatusIfAgc(int32_t index) { CARD(index, 0); return 0; }	/* the IF stage is not used */

EXPORT double B1187GetWbLevel(int32_t index) { CARD(index, 0); return measured(c, 0); }
EXPORT double B1187GetNbLevel(int32_t index) { CARD(index, 0); return level_at(c->nb_freq, 0); }
EXPORT double B1187GetPilotLevel(int32_t index) { CARD(index, 0); return measured(c, 1); }

EXPORT uint8_t B1187GetCalibratedLevel(int32_t index, double *rf, double *nb, double *pilot)
{
	CARD(index, 0);
	*rf = measured(c, 0);
	*nb = level_at(c->nb_freq, 0);
	*pilot = measured(c, 1);
	return 1;
}

EXPORT int16_t B1187GetAdcNbRssi(int32_t index) { CARD(index, 0); return (int16_t)level_at(c->nb_freq, 0); }
EXPORT int16_t B1187GetAdcWbRssi(int32_t index) { CARD(index, 0); return (int16_t)measured(c, 0); }
EXPORT int16_t B1187GetAdcTemperature(int32_t index) { CARD(index, 0); return (int16_t)list_temperature(); }

/* The attenuator takes ATTENUATOR_DB off the input when set to anything but 0. */
EXPORT int32_t B1187GetIoRfAttenuation(int32_t index) { CARD(index, 0); return c->atten; }
EXPORT void B1187SetIoRfAttenuation(int32_t index, int32_t attenuation) { CARD(index, ); c->atten = attenuation; }

EXPORT uint8_t B1187DacSetAGC(int32_t index, int16_t level) { CARD(index, 0); return level >= 0 && level <= 255; }

EXPORT uint8_t B1187DemodGetSymbols(int32_t index, int16_t *symbols, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return (uint8_t)fill_symbols(c, &r, symbols, length);
}

static uint8_t read_taps(int32_t index, int16_t *taps, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return (uint8_t)fill_taps(c, &r, taps, length);
}

EXPORT uint8_t B1187GetCorrectedTaps(int32_t index, int16_t *taps, int16_t length) { return read_taps(index, taps, length); }
EXPORT uint8_t B1187GetRawTaps(int32_t index, int16_t *taps, int16_t length) { return read_taps(index, taps, length); }

/* The feed-forward equaliser holds the main tap, 1.0; the feedback one has none. */
EXPORT uint8_t B1187DemodGetFFE(int32_t index, double *taps, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	memset(taps, 0, length * sizeof *taps);
	if (r.locked && length > 0)
		taps[length / 8] = 1.0;
	return (uint8_t)r.locked;
}

EXPORT uint8_t B1187DemodGetDFE(int32_t index, double *taps, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	memset(taps, 0, length * sizeof *taps);
	return (uint8_t)r.locked;
}

EXPORT uint32_t B1187GetTapByteCount(int32_t index, int32_t type)
{
	CARD(index, 0);
	return type >= 0 && type < 3 ? tap_bytes[type] : 0;
}

/* Tap memory as 16-bit words, the sample in the upper 15 bits; while locked it holds one main
   tap of 1.0 at 2048 a unit. */
EXPORT uint8_t B1187GetTapRegisters(int32_t index, int32_t type, uint8_t *data)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	if (type < 0 || type > 2)
		return 0;
	memset(data, 0, tap_bytes[type]);
	if (r.locked) {
		uint16_t word = 2048 << 1;

		memcpy(data + tap_bytes[type] / 2 / 8 * 2, &word, sizeof word);
	}
	return 1;
}

EXPORT uint8_t B1187DemodDisableEq(int32_t index) { CARD(index, 0); c->eq_off = 1; return 1; }
EXPORT uint8_t B1187DemodEnableEq(int32_t index) { CARD(index, 0); c->eq_off = 0; return 1; }
EXPORT uint8_t B1187DemodGetEqEnabled(int32_t index) { CARD(index, 0); return !c->eq_off; }
EXPORT uint8_t B1187DemodSetDifferentialDecoder(int32_t index, uint32_t state) { CARD(index, 0); c->diff_decoder = (int)state; return 1; }
EXPORT uint32_t B1187DemodGetDifferentialDecoder(int32_t index) { CARD(index, 0); return (uint32_t)c->diff_decoder; }
EXPORT uint8_t B1187DemodSetInterleaverDepth(int32_t index, uint32_t depth) { CARD(index, 0); c->interleaver = (int)depth; return 1; }
EXPORT uint32_t B1187DemodGetInterleaverDepth(int32_t index) { CARD(index, 0); return (uint32_t)c->interleaver; }
EXPORT uint8_t B1187SetChannelBandwidth(int32_t index, uint8_t mhz) { CARD(index, 0); c->param[P_BANDWIDTH] = mhz; return 1; }
EXPORT uint8_t B1187GetChannelBandwidth(int32_t index) { CARD(index, 0); return (uint8_t)c->param[P_BANDWIDTH]; }
EXPORT uint8_t B1187EnableSignalMonitor(int32_t index, BOOL on) { CARD(index, 0); c->monitor = on != 0; return 1; }

EXPORT uint8_t B1187I2cLock(int32_t index) { return card_at(index) != NULL; }
EXPORT uint8_t B1187I2cUnlock(int32_t index) { return card_at(index) != NULL; }

static int eeprom_of(uint8_t address)
{
	for (size_t i = 0; i < sizeof eeproms; i++)
		if (eeproms[i] == address)
			return (int)i;
	return -1;
}

/* A one-byte write sets an EEPROM's word address; the EEPROMs are write protected. */
EXPORT uint8_t B1187WriteIic(int32_t index, uint8_t address, const uint8_t *data, uint32_t length)
{
	CARD(index, 0);
	if (eeprom_of(address) < 0 || length != 1)
		return 0;
	c->iic_pointer = data[0];
	return 1;
}

EXPORT uint8_t B1187ReadIic(int32_t index, uint8_t address, uint8_t *data, uint32_t length)
{
	image_t im;
	int e = eeprom_of(address);

	CARD(index, 0);
	if (e < 0)
		return 0;
	calibration_image(c, &im);
	for (uint32_t i = 0; i < length; i++) {
		data[i] = im.data[e * EEPROM_SIZE + c->iic_pointer];
		c->iic_pointer = (c->iic_pointer + 1) % EEPROM_SIZE;
	}
	return 1;
}

EXPORT uint8_t B1187ExecuteRecord(int32_t index, const char *file, int64_t packets)
{
	CARD(index, 0);
	return (uint8_t)record_start(c, file, packets);
}

EXPORT void B1187ExecuteStop(int32_t index) { CARD(index, ); record_stop(c); }

EXPORT int32_t B1187GetBitRate(int32_t index) { return card_bit_rate(index); }
EXPORT void B1187Versions(int32_t index, int32_t *dll, int32_t *driver, int32_t *xilinx) { card_versions(dll, driver, xilinx); }

/* The stand-in is never activated: it refuses every activation file, and taking a licence
   off leaves it as it is. */
EXPORT uint8_t B1187DongleBoard(int32_t index, const char *xml) { return 0; }
EXPORT uint8_t B1187IsDongled(int32_t index) { return 0; }
EXPORT uint8_t B1187Unlicense(int32_t index) { return card_at(index) != NULL; }

EXPORT uint8_t B1187StatisticsPollingEnable(int32_t index, BOOL on) { CARD(index, 0); c->polling = on != 0; return 1; }
EXPORT uint8_t B1187IsStatisticsPollingEnabled(int32_t index) { CARD(index, 0); return (uint8_t)c->polling; }
