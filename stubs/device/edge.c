/*
 * Stand-in for Board1043.dll (DTA-134) and Board1049.dll (DTU-234), the 8VSB/QAM boards:
 * the functions their board classes (Board1043API, Board1049API) call. board1043.c
 * and board1049.c include this file with FN naming the entry points B1043... or B1049...
 *
 * Acquire codes are ModulationType values. The demodulator locks when the tuner is within
 * 250 kHz of a listed channel of the acquired modulation; FLock and RLock (and the other lock
 * bits) then read true. Status reads follow the tuned state at once; DemodGetStatus2 closes the
 * interval the error counters (CErrors, UErrors, BErrors) count over.
 */
#include "device.h"

#include <math.h>
#include <string.h>
#include <unistd.h>

/* The client tunes these boards 2.7 MHz above the frequency whose narrowband level it reads
   (OFFSET_DIGITAL of its spectrum sweep, its noise floor and its analog carriers). */
#define NB_OFFSET 2700000

/* The SNR estimate in 1/256 dB that the board class's Mer turns back into the channel's MER:
   it adds (SNR - 15) / 3 on the 1043 and (SNR - 15) / 3.5 on the 1049. */
static int16_t estimated_snr(double mer)
{
	double divisor = board_number == 1043 ? 3.0 : 3.5;

	return (int16_t)lrint((divisor * mer + 15) / (divisor + 1) * 256);
}

EXPORT BOOL FN(Initialize)(int32_t index) { return card_open(index); }
EXPORT BOOL FN(Uninitialize)(int32_t index) { return card_close(index); }
EXPORT BOOL FN(DoesExist)(int32_t index) { return card_exists(index); }
EXPORT int32_t FN(GetCardIndex)(int64_t serial) { return card_index(serial); }

EXPORT BOOL FN(GetSerialNumber)(int32_t index, int64_t *serial) { return card_serial(index, serial); }
EXPORT BOOL FN(GetCalTime)(int32_t index, int64_t *time) { return card_caltime(index, time); }

EXPORT int32_t FN(GetTunerFrequencyHz)(int32_t index) { CARD(index, 0); return c->freq; }

EXPORT void FN(SetTunerFrequencyHz)(int32_t index, int32_t frequency)
{
	CARD(index, );
	c->freq = frequency;
	c->nb_freq = frequency - NB_OFFSET;
}

EXPORT int32_t FN(GetChannelFrequency)(int32_t index, int32_t band, int32_t channel)
{
	CARD(index, 0);
	return channel_frequency(band, channel);
}

EXPORT int32_t FN(TuneChannel)(int32_t index, int32_t band, int32_t channel)
{
	int frequency = channel_frequency(band, channel);

	CARD(index, 0);
	if (frequency) {
		c->freq = frequency;
		c->nb_freq = frequency - NB_OFFSET;
	}
	return c->freq;
}

EXPORT BOOL FN(DemodSetAcquire)(int32_t index, int16_t mode)
{
	CARD(index, 0);
	c->mod = mode;
	return 1;
}

EXPORT double FN(GetChannelLevel)(int32_t index) { CARD(index, 0); return card_read(c).level; }
EXPORT double FN(GetNbLevel)(int32_t index) { CARD(index, 0); return level_at(c->nb_freq, 0); }
EXPORT int16_t FN(GetAdcNbRssi)(int32_t index) { CARD(index, 0); return (int16_t)level_at(c->nb_freq, 0); }
EXPORT int16_t FN(GetAdcWbRssi)(int32_t index) { CARD(index, 0); return (int16_t)card_read(c).level; }
EXPORT int16_t FN(GetAdcTunerAGC)(int32_t index) { CARD(index, 0); return agc_reading(c, c->freq); }
EXPORT int16_t FN(GetAdcFineAGC)(int32_t index) { CARD(index, 0); return 0; }	/* the IF stage is not used */
EXPORT int16_t FN(GetAdcTemperature)(int32_t index) { CARD(index, 0); return (int16_t)list_temperature(); }
EXPORT BOOL FN(GetIoRfAttenuation)(int32_t index) { CARD(index, 0); return c->atten; }
EXPORT void FN(SetIoRfAttenuation)(int32_t index, BOOL on) { CARD(index, ); c->atten = on != 0; }
EXPORT BOOL FN(DacSetAGC)(int32_t index, int16_t level) { CARD(index, 0); return level >= 0 && level <= 255; }

EXPORT BOOL FN(DemodGetStatus1)(int32_t index) { CARD(index, 0); return 1; }

EXPORT BOOL FN(DemodGetStatus2)(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	count_errors(c, &r);
	return 1;
}

static BOOL locked(int32_t index)
{
	CARD(index, 0);
	return card_read(c).locked;
}

EXPORT BOOL FN(GetDemodStatusFLock)(int32_t index) { return locked(index); }
EXPORT BOOL FN(GetDemodStatusRLock)(int32_t index) { return locked(index); }
EXPORT BOOL FN(GetDemodStatusOLock)(int32_t index) { return locked(index); }
EXPORT BOOL FN(GetDemodStatusQSR)(int32_t index) { return locked(index); }
EXPORT BOOL FN(GetDemodStatusFA)(int32_t index) { return locked(index); }
EXPORT BOOL FN(GetDemodStatusTI)(int32_t index) { return locked(index); }
/* acquisition in progress: acquiring without a lock */
EXPORT BOOL FN(GetDemodStatusAQI)(int32_t index) { CARD(index, 0); return c->mod != MOD_NONE && !card_read(c).locked; }
EXPORT BOOL FN(GetDemodStatusQSE)(int32_t index) { CARD(index, 0); return c->mod != MOD_NONE && !card_read(c).locked; }
EXPORT BOOL FN(GetDemodStatusARI)(int32_t index) { CARD(index, 0); return c->auto_reacq; }
EXPORT BOOL FN(GetDemodStatusNTE)(int32_t index) { CARD(index, 0); return 0; }	/* no NTSC on air */

EXPORT int16_t FN(GetDemodStatusEstSNR)(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return r.locked ? estimated_snr(r.mer) : 0;
}

EXPORT int64_t FN(GetDemodStatusTunerFreq)(int32_t index) { CARD(index, 0); return c->freq; }

EXPORT int64_t FN(GetDemodStatusSymRate)(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return llrint(symbol_rate(c, &r));
}

EXPORT int16_t FN(GetDemodStatusSymOffset)(int32_t index) { CARD(index, 0); return 0; }
EXPORT int16_t FN(GetDemodStatusSymError)(int32_t index) { CARD(index, 0); return 0; }
/* the tuner's 44 MHz IF, and how far (kHz) the channel sits from the tuned frequency */
EXPORT int64_t FN(GetDemodStatusIfFreq)(int32_t index) { CARD(index, 0); return 44000000; }

EXPORT int16_t FN(GetDemodStatusIfOffset)(int32_t index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return r.locked ? (int16_t)((r.channel->freq - c->freq) / 1000) : 0;
}

EXPORT int16_t FN(GetDemodStatusIfError)(int32_t index) { CARD(index, 0); return 0; }
EXPORT int64_t FN(GetDemodStatusNtscFilter)(int32_t index) { CARD(index, 0); return 0; }
EXPORT int16_t FN(GetDemodStatusNtscOffset)(int32_t index) { CARD(index, 0); return 0; }
EXPORT int16_t FN(GetDemodStatusNtscError)(int32_t index) { CARD(index, 0); return 0; }
EXPORT int16_t FN(GetDemodStatusAgcIntLevel)(int32_t index) { CARD(index, 0); return agc_reading(c, c->freq); }
EXPORT int16_t FN(GetDemodStatusAgcExtLevel)(int32_t index) { CARD(index, 0); return c->ext_agc ? agc_reading(c, c->freq) : 0; }

EXPORT char *FN(GetDemodStatusModeType)(int32_t index)
{
	CARD(index, copy_string(""));
	return copy_string(card_read(c).locked ? modulation_name(c->mod) : "None");
}

EXPORT char *FN(GetDemodStatusEqMode)(int32_t index)
{
	CARD(index, copy_string(""));
	return copy_string(c->eq_off ? "Disabled" : "Enabled");
}

EXPORT int16_t FN(GetDemodStatusCErrors)(int32_t index) { CARD(index, 0); return c->cerr; }
EXPORT int16_t FN(GetDemodStatusUErrors)(int32_t index) { CARD(index, 0); return c->uerr; }
EXPORT int64_t FN(GetDemodStatusBErrors)(int32_t index) { CARD(index, 0); return c->berr; }
/* with BERT on, the bit errors are counted against the PN23 pattern */
EXPORT int64_t FN(GetDemodStatusPN23Errors)(int32_t index) { CARD(index, 0); return c->bert ? c->berr : 0; }

EXPORT BOOL FN(DemodGetSymbols)(int32_t index, int16_t *symbols, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return fill_symbols(c, &r, symbols, length);
}

static BOOL read_taps(int32_t index, int16_t *taps, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return fill_taps(c, &r, taps, length);
}

/* The feed-forward equaliser holds the main tap; the feedback one has none. */
EXPORT BOOL FN(DemodGetFFE)(int32_t index, int16_t *taps, int16_t length) { return read_taps(index, taps, length); }

EXPORT BOOL FN(DemodGetDFE)(int32_t index, int16_t *taps, int16_t length)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	memset(taps, 0, length * sizeof *taps);
	return r.locked;
}

EXPORT BOOL FN(GetCorrectedTaps)(int32_t index, int16_t *taps, int16_t length) { return read_taps(index, taps, length); }
EXPORT BOOL FN(GetRawTaps)(int32_t index, int16_t *taps, int16_t length) { return read_taps(index, taps, length); }

/* no microcode has been loaded into the stand-in's demodulator */
EXPORT BOOL FN(DemodGetVersion)(int32_t index, int16_t *microcode, int16_t *script, int16_t *config, int16_t *chip)
{
	*microcode = *script = *config = *chip = 0;
	return 0;
}

EXPORT BOOL FN(DemodSetProgram)(int32_t index, const char *file)
{
	CARD(index, 0);
	return file && access(file, R_OK) == 0;
}

EXPORT BOOL FN(DemodSetAutoReAcq)(int32_t index, BOOL on) { CARD(index, 0); c->auto_reacq = on != 0; return 1; }
EXPORT BOOL FN(DemodSetAutoInvSpec)(int32_t index, BOOL on) { CARD(index, 0); c->invert = on != 0; return 1; }
EXPORT BOOL FN(DemodSetBertCtl)(int32_t index, BOOL on) { CARD(index, 0); c->bert = on != 0; return 1; }
EXPORT BOOL FN(DemodSetTristate)(int32_t index, BOOL be, BOOL ac, BOOL pe, BOOL re) { CARD(index, 0); return 1; }
EXPORT BOOL FN(DemodDisableEq)(int32_t index, BOOL disable) { CARD(index, 0); c->eq_off = disable != 0; return 1; }

EXPORT BOOL FN(ExecuteRecord)(int32_t index, const char *file, int64_t packets)
{
	CARD(index, 0);
	return record_start(c, file, packets);
}

EXPORT void FN(ExecuteStop)(int32_t index) { CARD(index, ); record_stop(c); }
EXPORT void FN(SetRecordState)(int32_t index, BOOL on) { CARD(index, ); c->record_paused = !on; }
EXPORT int64_t FN(GetRecordPosition)(int32_t index) { CARD(index, 0); return record_left(c); }

/* The flash holds nothing the stand-in could hand back: the caller's buffer stays as it is. */
EXPORT int64_t FN(FlashRead)(int32_t index, int64_t address, int16_t *data, int64_t length)
{
	return 0;
}

EXPORT int64_t FN(FlashWrite)(int32_t index, int64_t address, const int16_t *data, int64_t length)
{
	CARD(index, 0);
	return length;
}

EXPORT void FN(FlashErase)(int32_t index) { }

EXPORT void FN(Versions)(int32_t index, int32_t *dll, int32_t *driver, int32_t *xilinx) { card_versions(dll, driver, xilinx); }
EXPORT BOOL FN(RegisterRecordProgressHandle)(int32_t index, progress_cb cb) { return card_register_progress(index, cb); }
EXPORT BOOL FN(RegisterRecordStatusHandle)(int32_t index, status_cb cb) { return card_register_status(index, cb); }
EXPORT BOOL FN(RegisterCommunicationErrorHandle)(int32_t index, error_cb cb) { return card_register_error(index, cb); }

EXPORT uint8_t FN(StatisticsPollingEnable)(int32_t index, BOOL on) { CARD(index, 0); c->polling = on != 0; return 1; }
EXPORT uint8_t FN(IsStatisticsPollingEnabled)(int32_t index) { CARD(index, 0); return (uint8_t)c->polling; }

#if BOARD_1043
EXPORT BOOL FN(GetIoExtAGC)(int32_t index) { CARD(index, 0); return c->ext_agc; }
EXPORT void FN(SetIoExtAGC)(int32_t index, BOOL on) { CARD(index, ); c->ext_agc = on != 0; }
EXPORT BOOL FN(GetIo50Ohm)(int32_t index) { CARD(index, 0); return c->ohm50; }
EXPORT void FN(SetIo50Ohm)(int32_t index, BOOL on) { CARD(index, ); c->ohm50 = on != 0; }
EXPORT BOOL FN(GetIoLvdsOut)(int32_t index) { CARD(index, 0); return c->lvds; }
EXPORT void FN(SetIoLvdsOut)(int32_t index, BOOL on) { CARD(index, ); c->lvds = on != 0; }
#else
EXPORT BOOL FN(RegisterFrequencyHandle)(int32_t index, frequency_cb cb) { return card_register_frequency(index, cb); }

/* the equaliser's taps date from the last lock; the stand-in keeps no date */
EXPORT BOOL FN(GetEqTime)(int32_t index, int64_t *time)
{
	*time = 0;
	return 0;
}

EXPORT int32_t FN(GetBitRate)(int32_t index) { return card_bit_rate(index); }
#endif

/* The stand-in is never activated: it refuses every activation file. */
EXPORT BOOL FN(DongleBoard)(int32_t index, const char *xml) { return 0; }
EXPORT BOOL FN(IsDongled)(int32_t index) { return 0; }
