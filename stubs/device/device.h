/*
 * Stand-in for the receiver boards' native drivers: Board1043.dll, Board1049.dll,
 * Board1077.dll and Board1187.dll (one board each, called by the board classes of Solvelix.BoardsAndChips.Board*),
 * and GarleRioDetection.dll (called by DtuDetect in VelnoTraServer). This header is the part they share:
 * the device list, the card slots and the signal each card receives.
 *
 * The devices present and the channels on air are read from a plain text list (devices.txt,
 * see device.c); tuning, levels, MER, symbols, taps, error counters and recordings all follow
 * from that list and from what the card was told to tune to.
 */
#ifndef VELNOTRA_DEVICE_H
#define VELNOTRA_DEVICE_H

#include <stddef.h>
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))
#define CARD(index, fail) card_t *c = card_at(index); if (!c) return fail
#define BOOL int32_t

#define MAX_CARDS 8
#define MAX_DEVICES 64
#define MAX_CHANNELS 256

/* The tuner AGC: codes per dB above AGC_ZERO_DBMV, and the input attenuator's step. */
#define AGC_ZERO_DBMV -40.0
#define AGC_CODES_PER_DB 20.0
#define ATTENUATOR_DB 20.0

/* ModulationType values (Settings.Types); the boards pass them as their acquire codes. */
enum {
	MOD_NONE = 0, MOD_VSB8 = 1, MOD_VSB16 = 2, MOD_QAM64B = 3, MOD_QAM256B = 4, MOD_COFDM = 6,
	MOD_QAM16A = 8, MOD_QAM64A = 10, MOD_QAM256A = 12, MOD_QAM64C = 13, MOD_QAM256C = 14,
	MOD_QAM16 = 15, MOD_QAM64 = 17, MOD_QAM256 = 19, MOD_QAM1024 = 21, MOD_QPSK = 22, MOD_BPSK = 23
};

/* COFDM parameter codes the 1077 reads and writes (Settings.Types Constellation, Coderate,
   Guard); HardwareDefault and Invalid mean "not given". */
enum { CONST_QPSK = 0x10, CONST_QAM16 = 0x20, CONST_QAM64 = 0x30, CONST_AUTO = 0xF0, CONST_INVALID = 0x38 };
enum { PARAM_AUTO = 0x0F, PARAM_INVALID = 0xFF };

/* COFDM transmission parameters of the 1077: the order of its Get/Set calls. */
enum { P_BANDWIDTH, P_FFT, P_GUARD, P_CONSTELLATION, P_CODERATE, P_HIERARCHY, P_MIRROR,
	P_PRIORITY, P_CLASSIFICATION, P_COUNT };

typedef struct {
	int64_t serial;
	int board;
	int64_t caltime;	/* seconds since 1970, 0 when the list gives no date */
} listed_device;

typedef struct {
	int64_t freq;
	int mod;
	int constellation, coderate, guard;	/* COFDM only; PARAM_INVALID when not listed */
	double level;		/* dBmV */
	double mer;		/* dB */
} listed_channel;

/* What a card receives at its tuned frequency. */
typedef struct {
	int locked;
	double level;		/* dBmV at the tuned frequency: the channel's, or the noise floor */
	double mer;		/* dB, 0 when not locked */
	const listed_channel *channel;	/* the locked channel, or NULL */
	int points;		/* constellation points (VSB: levels) */
	int vsb;		/* one-dimensional (VSB) symbols */
} reading_t;

typedef void (*progress_cb)(int percent);
typedef void (*status_cb)(int status);
typedef void (*error_cb)(const char *message);
typedef void (*frequency_cb)(int frequency, int modulation, int p0, int p1, int p2);

typedef struct card {
	int64_t serial;		/* 0: slot free */
	int open;
	int freq;		/* tuner frequency, Hz */
	int meas_freq;		/* measurement frequency (1187), Hz */
	int nb_freq;		/* where the narrowband detector sits, Hz: the frequency the client tuned
				   (or set to measure at) less the offset it tunes the board with */
	int mod;		/* acquired ModulationType */
	int param[P_COUNT];	/* staged COFDM parameters (1077) */
	int atten, ext_agc, ohm50, lvds, eq_off, auto_reacq, polling, invert, monitor;
	int diff_decoder, interleaver, bert, record_paused;
	int64_t sym_rate;	/* symbol rate set by the application, 0 = the modulation's own */
	int snr_carrier;
	int iic_pointer;	/* EEPROM word address (1187) */
	listed_channel tuned;	/* the channel locked to at the last reading */
	uint64_t rng;
	/* error counters of the last status interval */
	double err_time, carry_bits, carry_corrected, carry_uncorrected, carry_packets;
	int16_t cerr, uerr, perr;
	int64_t berr;
	double pre_ber, post_ber;
	/* recording */
	void *rec;
	/* callbacks the board classes register */
	progress_cb on_progress;
	status_cb on_status;
	error_cb on_error;
	frequency_cb on_frequency;
} card_t;

/* The board number of the library being built (1043, 1049, 1077, 1187); 0 for detection. */
extern const int board_number;

int list_devices(listed_device *out, int max);
int list_channels(listed_channel *out, int max, double *noise);
double list_temperature(void);

int card_index(int64_t serial);
card_t *card_slot(int index);		/* assigned slot, open or not */
card_t *card_at(int index);		/* open slot */
int card_exists(int index);
int card_open(int index);
int card_close(int index);
int card_serial(int index, int64_t *serial);
int card_caltime(int index, int64_t *time);
int card_register_progress(int index, progress_cb cb);
int card_register_status(int index, status_cb cb);
int card_register_error(int index, error_cb cb);
int card_register_frequency(int index, frequency_cb cb);
int32_t card_bit_rate(int index);
void card_versions(int32_t *dll, int32_t *driver, int32_t *xilinx);

reading_t card_read(card_t *c);
double level_at(int64_t freq, int bandwidth_mhz);
int modulation_points(int mod, int *vsb);
double symbol_rate(card_t *c, const reading_t *r);
double bit_rate(card_t *c, const reading_t *r);
int constellation_of(card_t *c, const reading_t *r);
int cofdm_param(card_t *c, const reading_t *r, int which);

int fill_symbols(card_t *c, const reading_t *r, int16_t *out, int count);
int fill_taps(card_t *c, const reading_t *r, int16_t *out, int count);
void count_errors(card_t *c, const reading_t *r);
int16_t agc_reading(card_t *c, int64_t freq);
const char *modulation_name(int mod);
int channel_frequency(int band, int channel);
int64_t device_caltime(int64_t serial);

int record_start(card_t *c, const char *file, int64_t packets);
void record_stop(card_t *c);
int64_t record_left(card_t *c);

char *copy_string(const char *text);

#endif
