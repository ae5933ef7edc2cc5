/*
 * Stand-in for the receiver boards' native drivers (Board1043.dll, Board1049.dll,
 * Board1077.dll, Board1187.dll) and GarleRioDetection.dll: the shared part, built into each
 * of their libraries.
 *
 * The device list is a plain text file: the path in the environment variable
 * VELNOTRA_DEVICES, else devices.txt next to the library. It is read again whenever it
 * changes, so devices and channels can be added or taken away while the program runs.
 *
 *   noise <level dBmV>                                  the level where no channel is on air
 *   temperature <degrees C>                             what the boards' sensors read
 *   device <board> <serial> [<calibration date YYYY-MM-DD>]
 *   channel <frequency Hz> <modulation> <level dBmV> <MER dB>
 *
 * board is 1043, 1049, 1077 or 1187; modulation is a ModulationType name (VSB8, QAM256B,
 * QAM64A, ...) or, for the 1077, COFDM:<QPSK|QAM16|QAM64>[:<code rate>[:<guard>]], for
 * example COFDM:QAM64:2/3:1/4. Lines starting with # are comments.
 */
#define _GNU_SOURCE
#include "device.h"

#include <dlfcn.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define LOCK_RANGE 250000	/* Hz between the tuner and a channel for the demodulator to lock */
#define NOISE_DEFAULT -60.0	/* dBmV when the list has no noise line */
#define SYMBOL_RANGE 128.0	/* the diagrams' grid spans +-128: ideal points in its cells' middles */
#define MAIN_TAP 8192

typedef struct {
	const char *name;
	int code, points, vsb;
	double symbol_rate, bit_rate;	/* bit_rate 0: symbols x bits x 188/204 */
	int bandwidth;			/* MHz */
} modulation_t;

/* The standards' own rates for the modulations the list may name. */
static const modulation_t modulations[] = {
	{ "VSB8", MOD_VSB8, 8, 1, 10.762238e6, 19.392658e6, 6 },
	{ "VSB16", MOD_VSB16, 16, 1, 10.762238e6, 38.785317e6, 6 },
	{ "QAM64B", MOD_QAM64B, 64, 0, 5.056941e6, 26.970350e6, 6 },
	{ "QAM256B", MOD_QAM256B, 256, 0, 5.360537e6, 38.810701e6, 6 },
	{ "COFDM", MOD_COFDM, 0, 0, 0, 0, 8 },
	{ "QAM16A", MOD_QAM16A, 16, 0, 6.875e6, 0, 8 },
	{ "QAM64A", MOD_QAM64A, 64, 0, 6.875e6, 0, 8 },
	{ "QAM256A", MOD_QAM256A, 256, 0, 6.875e6, 0, 8 },
	{ "QAM64C", MOD_QAM64C, 64, 0, 5.274e6, 0, 6 },
	{ "QAM256C", MOD_QAM256C, 256, 0, 5.274e6, 0, 6 },
	{ "QAM16", MOD_QAM16, 16, 0, 6.875e6, 0, 8 },
	{ "QAM64", MOD_QAM64, 64, 0, 6.875e6, 0, 8 },
	{ "QAM256", MOD_QAM256, 256, 0, 6.875e6, 0, 8 },
	{ "QAM1024", MOD_QAM1024, 1024, 0, 6.875e6, 0, 8 },
	{ "QPSK", MOD_QPSK, 4, 0, 6.875e6, 0, 8 },
	{ "BPSK", MOD_BPSK, 2, 1, 6.875e6, 0, 8 },
};

static const struct { const char *name; int code; } coderates[] = {
	{ "1/2", 0 }, { "2/3", 1 }, { "3/4", 2 }, { "5/6", 4 }, { "7/8", 6 } };
static const struct { const char *name; int code; } guards[] = {
	{ "1/32", 0 }, { "1/16", 1 }, { "1/8", 2 }, { "1/4", 3 } };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static card_t cards[MAX_CARDS];

/* The list as last read, and what it was read from. */
static char list_file[4096];
static struct timespec list_mtime;
static off_t list_size = -1;
static listed_device devices[MAX_DEVICES];
static int device_count;
static listed_channel channels[MAX_CHANNELS];
static int channel_count;
static double noise_level = NOISE_DEFAULT;
static double temperature;

static const modulation_t *find_modulation(int code)
{
	for (size_t i = 0; i < sizeof modulations / sizeof modulations[0]; i++)
		if (modulations[i].code == code)
			return &modulations[i];
	return NULL;
}

static void list_path(char *path, size_t size)
{
	const char *env = getenv("VELNOTRA_DEVICES");
	Dl_info info;

	if (env && *env) {
		snprintf(path, size, "%s", env);
	} else if (dladdr(&noise_level, &info) && info.dli_fname && strchr(info.dli_fname, '/')) {
		snprintf(path, size, "%s", info.dli_fname);
		strcpy(strrchr(path, '/') + 1, "devices.txt");
	} else {
		snprintf(path, size, "devices.txt");
	}
}

static int parse_modulation(char *text, listed_channel *ch)
{
	char *part = strtok(text, ":");

	ch->constellation = ch->coderate = ch->guard = PARAM_INVALID;
	for (size_t i = 0; part && i < sizeof modulations / sizeof modulations[0]; i++) {
		if (strcasecmp(part, modulations[i].name) != 0)
			continue;
		ch->mod = modulations[i].code;
		if (ch->mod != MOD_COFDM)
			return 1;
		if ((part = strtok(NULL, ":")) != NULL)
			ch->constellation = !strcasecmp(part, "QPSK") ? CONST_QPSK :
				!strcasecmp(part, "QAM16") ? CONST_QAM16 :
				!strcasecmp(part, "QAM64") ? CONST_QAM64 : PARAM_INVALID;
		if ((part = strtok(NULL, ":")) != NULL)
			for (size_t j = 0; j < sizeof coderates / sizeof coderates[0]; j++)
				if (!strcmp(part, coderates[j].name))
					ch->coderate = coderates[j].code;
		if ((part = strtok(NULL, ":")) != NULL)
			for (size_t j = 0; j < sizeof guards / sizeof guards[0]; j++)
				if (!strcmp(part, guards[j].name))
					ch->guard = guards[j].code;
		return 1;
	}
	return 0;
}

/* Reads the list again when its path, time or size changed. Called with the lock held. */
static void load_list(void)
{
	char path[4096], line[512], word[64], modulation[64];
	struct stat st;
	FILE *f;

	list_path(path, sizeof path);
	if (stat(path, &st) != 0) {
		device_count = channel_count = 0;
		noise_level = NOISE_DEFAULT;
		list_size = -1;
		return;
	}
	if (list_size == st.st_size && !strcmp(path, list_file) &&
	    st.st_mtim.tv_sec == list_mtime.tv_sec && st.st_mtim.tv_nsec == list_mtime.tv_nsec)
		return;
	if ((f = fopen(path, "r")) == NULL)
		return;
	snprintf(list_file, sizeof list_file, "%s", path);
	list_mtime = st.st_mtim;
	list_size = st.st_size;
	device_count = channel_count = 0;
	noise_level = NOISE_DEFAULT;
	temperature = 0;
	while (fgets(line, sizeof line, f)) {
		listed_device *d = &devices[device_count];
		listed_channel *ch = &channels[channel_count];
		long long serial, freq;
		int board, year, month, day;
		double level, mer;

		if (sscanf(line, "%63s", word) != 1 || word[0] == '#')
			continue;
		if (!strcmp(word, "noise")) {
			sscanf(line, "%*s %lf", &noise_level);
		} else if (!strcmp(word, "temperature")) {
			sscanf(line, "%*s %lf", &temperature);
		} else if (!strcmp(word, "device") && device_count < MAX_DEVICES &&
			   sscanf(line, "%*s %d %lld", &board, &serial) == 2) {
			struct tm tm = { 0 };

			d->board = board;
			d->serial = serial;
			d->caltime = 0;
			if (sscanf(line, "%*s %*d %*d %d-%d-%d", &year, &month, &day) == 3) {
				tm.tm_year = year - 1900;
				tm.tm_mon = month - 1;
				tm.tm_mday = day;
				d->caltime = timegm(&tm);
			}
			device_count++;
		} else if (!strcmp(word, "channel") && channel_count < MAX_CHANNELS &&
			   sscanf(line, "%*s %lld %63s %lf %lf", &freq, modulation, &level, &mer) == 4 &&
			   parse_modulation(modulation, ch)) {
			ch->freq = freq;
			ch->level = level;
			ch->mer = mer;
			channel_count++;
		}
	}
	fclose(f);
}

int list_devices(listed_device *out, int max)
{
	int n;

	pthread_mutex_lock(&lock);
	load_list();
	n = device_count < max ? device_count : max;
	memcpy(out, devices, n * sizeof *out);
	pthread_mutex_unlock(&lock);
	return n;
}

int list_channels(listed_channel *out, int max, double *noise)
{
	int n;

	pthread_mutex_lock(&lock);
	load_list();
	n = channel_count < max ? channel_count : max;
	memcpy(out, channels, n * sizeof *out);
	*noise = noise_level;
	pthread_mutex_unlock(&lock);
	return n;
}

double list_temperature(void)
{
	double t;

	pthread_mutex_lock(&lock);
	load_list();
	t = temperature;
	pthread_mutex_unlock(&lock);
	return t;
}

/* The listed device of this board type with the serial, into *out; 0 when it is not listed. */
static int find_device(int64_t serial, listed_device *out)
{
	listed_device d[MAX_DEVICES];
	int n = list_devices(d, MAX_DEVICES);

	for (int i = 0; i < n; i++)
		if (d[i].serial == serial && d[i].board == board_number)
			return *out = d[i], 1;
	return 0;
}

static int listed(int64_t serial)
{
	listed_device d;

	return find_device(serial, &d);
}

int64_t device_caltime(int64_t serial)
{
	listed_device d;

	return find_device(serial, &d) ? d.caltime : 0;
}

/* The slot of a listed serial, given a free slot the first time; -1 when it is not listed. */
int card_index(int64_t serial)
{
	int index = -1;

	if (serial == 0 || !listed(serial))
		return -1;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < MAX_CARDS && index < 0; i++)
		if (cards[i].serial == serial)
			index = i;
	for (int i = 0; i < MAX_CARDS && index < 0; i++)
		if (cards[i].serial == 0) {
			cards[i].serial = serial;
			index = i;
		}
	pthread_mutex_unlock(&lock);
	return index;
}

card_t *card_slot(int index)
{
	if (index < 0 || index >= MAX_CARDS || cards[index].serial == 0)
		return NULL;
	return &cards[index];
}

card_t *card_at(int index)
{
	card_t *c = card_slot(index);

	return c && c->open ? c : NULL;
}

int card_exists(int index)
{
	card_t *c = card_slot(index);

	return c && listed(c->serial);
}

static double now_seconds(void)
{
	struct timespec ts;

	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* Opening a slot no serial was looked up for takes the index-th listed board of this type. */
int card_open(int index)
{
	card_t *c;

	if (index >= 0 && index < MAX_CARDS && cards[index].serial == 0) {
		listed_device d[MAX_DEVICES];
		int n = list_devices(d, MAX_DEVICES), k = 0;

		for (int i = 0; i < n; i++) {
			if (d[i].board != board_number || k++ != index)
				continue;
			pthread_mutex_lock(&lock);
			int taken = 0;
			for (int j = 0; j < MAX_CARDS; j++)
				taken |= cards[j].serial == d[i].serial;
			if (!taken)
				cards[index].serial = d[i].serial;
			pthread_mutex_unlock(&lock);
		}
	}
	if (!card_exists(index))
		return 0;
	c = card_slot(index);
	record_stop(c);
	memset((char *)c + sizeof c->serial, 0, sizeof *c - sizeof c->serial);
	for (int i = 0; i < P_COUNT; i++)
		c->param[i] = PARAM_INVALID;
	c->param[P_CONSTELLATION] = CONST_INVALID;
	c->param[P_BANDWIDTH] = 8;
	c->auto_reacq = 1;
	c->rng = (uint64_t)c->serial * 2654435761u + 1;
	c->err_time = now_seconds();
	c->open = 1;
	return 1;
}

int card_close(int index)
{
	card_t *c = card_at(index);

	if (!c)
		return 0;
	record_stop(c);
	c->open = 0;
	return 1;
}

/* What the boards' exports of the same name share: serial, calibration time and callbacks
   belong to the slot, open or not. */
int card_serial(int index, int64_t *serial)
{
	card_t *c = card_slot(index);

	*serial = c ? c->serial : 0;
	return c != NULL;
}

int card_caltime(int index, int64_t *time)
{
	card_t *c = card_slot(index);

	*time = c ? device_caltime(c->serial) : 0;
	return *time != 0;
}

int card_register_progress(int index, progress_cb cb)
{
	card_t *c = card_slot(index);

	return c ? (c->on_progress = cb, 1) : 0;
}

int card_register_status(int index, status_cb cb)
{
	card_t *c = card_slot(index);

	return c ? (c->on_status = cb, 1) : 0;
}

int card_register_error(int index, error_cb cb)
{
	card_t *c = card_slot(index);

	return c ? (c->on_error = cb, 1) : 0;
}

int card_register_frequency(int index, frequency_cb cb)
{
	card_t *c = card_slot(index);

	return c ? (c->on_frequency = cb, 1) : 0;
}

int32_t card_bit_rate(int index)
{
	CARD(index, 0);
	reading_t r = card_read(c);
	return (int32_t)lrint(bit_rate(c, &r));
}

/* the stand-in's own version; it has no driver and no FPGA */
void card_versions(int32_t *dll, int32_t *driver, int32_t *xilinx)
{
	*dll = 1;
	*driver = *xilinx = 0;
}

int modulation_points(int mod, int *vsb)
{
	const modulation_t *m = find_modulation(mod);

	*vsb = m ? m->vsb : 0;
	return m ? m->points : 0;
}

/* The level the input sees at freq: the channel whose band holds it, else the noise floor. */
static double level_in(const listed_channel *ch, int n, double noise, int64_t freq, int bandwidth_mhz)
{
	double level = noise;

	for (int i = 0; i < n; i++) {
		const modulation_t *m = find_modulation(ch[i].mod);
		int bw = ch[i].mod == MOD_COFDM && bandwidth_mhz ? bandwidth_mhz : m->bandwidth;

		if (llabs(freq - ch[i].freq) * 2 <= bw * 1000000LL && ch[i].level > level)
			level = ch[i].level;
	}
	return level;
}

double level_at(int64_t freq, int bandwidth_mhz)
{
	listed_channel ch[MAX_CHANNELS];
	double noise;
	int n = list_channels(ch, MAX_CHANNELS, &noise);

	return level_in(ch, n, noise, freq, bandwidth_mhz);
}

static int param_clash(int staged, int listed_value, int none1, int none2)
{
	return staged != none1 && staged != none2 && listed_value != PARAM_INVALID && staged != listed_value;
}

int constellation_of(card_t *c, const reading_t *r)
{
	return r->channel && r->channel->constellation != PARAM_INVALID ?
		r->channel->constellation : c->param[P_CONSTELLATION];
}

/* A COFDM parameter as the demodulator reports it: detected from the locked channel where the
   list gives it, else as it was set. */
int cofdm_param(card_t *c, const reading_t *r, int which)
{
	if (r->channel && which == P_CONSTELLATION)
		return constellation_of(c, r);
	if (r->channel && which == P_CODERATE && r->channel->coderate != PARAM_INVALID)
		return r->channel->coderate;
	if (r->channel && which == P_GUARD && r->channel->guard != PARAM_INVALID)
		return r->channel->guard;
	return c->param[which];
}

reading_t card_read(card_t *c)
{
	listed_channel ch[MAX_CHANNELS];
	reading_t r = { 0 };
	double noise;
	int n = list_channels(ch, MAX_CHANNELS, &noise);

	r.level = level_in(ch, n, noise, c->freq, c->param[P_BANDWIDTH]);
	for (int i = 0; i < n && !r.locked; i++) {
		if (c->mod == MOD_NONE || ch[i].mod != c->mod || llabs(ch[i].freq - c->freq) > LOCK_RANGE)
			continue;
		if (ch[i].mod == MOD_COFDM &&
		    (param_clash(c->param[P_CONSTELLATION], ch[i].constellation, CONST_AUTO, CONST_INVALID) ||
		     param_clash(c->param[P_CODERATE], ch[i].coderate, PARAM_AUTO, PARAM_INVALID) ||
		     param_clash(c->param[P_GUARD], ch[i].guard, PARAM_AUTO, PARAM_INVALID)))
			continue;
		c->tuned = ch[i];
		r.locked = 1;
		r.level = ch[i].level;
		r.mer = ch[i].mer;
		r.channel = &c->tuned;
	}
	r.points = modulation_points(c->mod, &r.vsb);
	if (c->mod == MOD_COFDM) {
		int k = constellation_of(c, &r);

		r.points = k == CONST_QPSK ? 4 : k == CONST_QAM16 ? 16 : k == CONST_QAM64 ? 64 : 0;
	}
	return r;
}

double symbol_rate(card_t *c, const reading_t *r)
{
	const modulation_t *m = find_modulation(c->mod);

	return r->locked && m ? m->symbol_rate : 0;
}

/* The transport stream rate of the locked channel, bits per second. */
double bit_rate(card_t *c, const reading_t *r)
{
	const modulation_t *m = find_modulation(c->mod);
	static const double rates[] = { 1.0 / 2, 2.0 / 3, 3.0 / 4, 0, 5.0 / 6, 0, 7.0 / 8 };
	static const double guard[] = { 1.0 / 32, 1.0 / 16, 1.0 / 8, 1.0 / 4 };

	if (!r->locked || !m)
		return 0;
	if (c->mod == MOD_COFDM) {
		/* DVB-T: 1512 data carriers per 224 us (2k, 8 MHz), scaled by the bandwidth. */
		int cr = cofdm_param(c, r, P_CODERATE), g = cofdm_param(c, r, P_GUARD);

		if (r->points == 0 || cr < 0 || cr > 6 || rates[cr] == 0 || g < 0 || g > 3)
			return 0;
		return 1512 * log2(r->points) * rates[cr] * 188.0 / 204.0 /
			(224e-6 * (1 + guard[g])) * c->param[P_BANDWIDTH] / 8.0;
	}
	if (m->bit_rate > 0)
		return m->bit_rate;
	return m->symbol_rate * log2(m->points) * 188.0 / 204.0;
}

static double uniform(card_t *c)
{
	c->rng ^= c->rng << 13;
	c->rng ^= c->rng >> 7;
	c->rng ^= c->rng << 17;
	return ((c->rng >> 11) + 0.5) / 9007199254740992.0;
}

static double gaussian(card_t *c)
{
	return sqrt(-2 * log(uniform(c))) * cos(2 * M_PI * uniform(c));
}

static int16_t clip(double v)
{
	return v > 32767 ? 32767 : v < -32768 ? -32768 : (int16_t)lrint(v);
}

/* I,Q pairs around the ideal points of the modulation, the noise set by the MER; without a
   lock, noise spread over the whole range. */
int fill_symbols(card_t *c, const reading_t *r, int16_t *out, int count)
{
	int levels = r->vsb ? r->points : (int)lrint(sqrt(r->points));
	double step = levels > 1 ? SYMBOL_RANGE / levels : 0;	/* half the points' spacing */
	/* mean energy of the ideal points, per dimension used */
	double energy = step * step * (levels * levels - 1) / 3.0 * (r->vsb ? 1 : 2);
	double sigma = sqrt(energy / pow(10, r->mer / 10) / (r->vsb ? 1 : 2));

	for (int i = 0; i + 1 < count; i += 2) {
		if (!r->locked || levels < 2) {
			out[i] = clip(gaussian(c) * SYMBOL_RANGE / 2);
			out[i + 1] = clip(gaussian(c) * SYMBOL_RANGE / 2);
			continue;
		}
		double ideal_i = (2 * (int)(uniform(c) * levels) - (levels - 1)) * step;
		double ideal_q = r->vsb ? 0 : (2 * (int)(uniform(c) * levels) - (levels - 1)) * step;

		out[i] = clip(ideal_i + gaussian(c) * sigma);
		out[i + 1] = clip(ideal_q + gaussian(c) * sigma);
	}
	return 1;
}

/* Equaliser taps with one main tap: real taps for VSB, I,Q pairs otherwise. */
int fill_taps(card_t *c, const reading_t *r, int16_t *out, int count)
{
	if (!r->locked || count < 2)
		return 0;
	memset(out, 0, count * sizeof *out);
	if (r->vsb)
		out[count / 8] = MAIN_TAP;
	else
		out[2 * (count / 2 / 8)] = MAIN_TAP;
	return 1;
}

static double bits_per_symbol(int points)
{
	return points > 1 ? log2(points) : 1;
}

/* Bit error rate before FEC for the MER, from the symbol error rate of the constellation. */
static double error_rate(int points, int vsb, double mer)
{
	double snr = pow(10, mer / 10), ser;

	if (points < 2)
		return 0.5;
	if (vsb || points == 2) {
		ser = (1 - 1.0 / points) * erfc(sqrt(3 * snr / (2.0 * (points * points - 1))));
	} else {
		double side = sqrt(points);
		double p = (1 - 1 / side) * erfc(sqrt(3 * snr / (2.0 * (points - 1))));

		ser = 1 - (1 - p) * (1 - p);
	}
	return ser / bits_per_symbol(points);
}

/* Chance that a Reed-Solomon block of n bytes holds more than t errored bytes. */
static double block_failure(double ber, int n, int t)
{
	double byte_error = 1 - pow(1 - ber, 8), sum = 0;

	if (byte_error <= 0)
		return 0;
	if (byte_error >= 1)
		return 1;
	for (int k = t + 1; k <= n; k++)
		sum += exp(lgamma(n + 1) - lgamma(k + 1) - lgamma(n - k + 1) +
			   k * log(byte_error) + (n - k) * log1p(-byte_error));
	return sum > 1 ? 1 : sum;
}

static int64_t take(double *carry, double amount)
{
	int64_t whole;

	*carry += amount;
	whole = (int64_t)floor(*carry);
	*carry -= whole;
	return whole;
}

/* The error counters of the interval since the last call, as the MER lets errors through. */
void count_errors(card_t *c, const reading_t *r)
{
	double now = now_seconds(), seconds = now - c->err_time;
	double bits = bit_rate(c, r) * seconds;
	int n = r->vsb ? 207 : (c->mod == MOD_QAM64B || c->mod == MOD_QAM256B) ? 128 : 204;
	int t = r->vsb ? 10 : n == 128 ? 3 : 8;

	c->err_time = now;
	c->pre_ber = r->locked ? error_rate(r->points, r->vsb, r->mer) : 0.5;
	/* the inner (trellis or Viterbi) decoder is counted as 6 dB of MER */
	c->post_ber = r->locked ? error_rate(r->points, r->vsb, r->mer + 6) : 0.5;
	if (!r->locked) {
		c->cerr = c->uerr = c->perr = 0;
		c->berr = 0;
		return;
	}
	double failed = block_failure(c->post_ber, n, t);
	c->berr = take(&c->carry_bits, bits * c->pre_ber);
	int64_t unc = take(&c->carry_uncorrected, bits * c->post_ber * failed);
	int64_t cor = take(&c->carry_corrected, bits * c->post_ber * (1 - failed));
	c->uerr = unc > 32767 ? 32767 : (int16_t)unc;
	c->cerr = cor > 32767 ? 32767 : (int16_t)cor;
	c->perr = (int16_t)take(&c->carry_packets, bits / 1504 * failed);
}

/* The tuner's AGC reading for the level at freq, behind the input attenuator: 20 codes a dB
   from -40 dBmV up. The 1187's calibration curves (board1187.c) turn it back into a level. */
int16_t agc_reading(card_t *c, int64_t freq)
{
	return clip((level_at(freq, c->param[P_BANDWIDTH]) - (c->atten ? ATTENUATOR_DB : 0) - AGC_ZERO_DBMV) * AGC_CODES_PER_DB);
}

const char *modulation_name(int mod)
{
	const modulation_t *m = find_modulation(mod);

	return m ? m->name : "None";
}

/* Centre frequency of a broadcast channel: band 0 the 6 MHz North American plan, band 1 the
   8 MHz UHF plan (channels 21-69); 0 for a channel the band does not have. */
int channel_frequency(int band, int channel)
{
	if (band == 0 && channel >= 2 && channel <= 4)
		return 57000000 + (channel - 2) * 6000000;
	if (band == 0 && channel >= 5 && channel <= 6)
		return 79000000 + (channel - 5) * 6000000;
	if (band == 0 && channel >= 7 && channel <= 13)
		return 177000000 + (channel - 7) * 6000000;
	if (band == 0 && channel >= 14 && channel <= 69)
		return 473000000 + (channel - 14) * 6000000;
	if (band == 1 && channel >= 21 && channel <= 69)
		return 474000000 + (channel - 21) * 8000000;
	return 0;
}

char *copy_string(const char *text)
{
	char *s = malloc(strlen(text) + 1);

	return s ? strcpy(s, text) : NULL;
}

/* Recording: MPEG-TS null packets written at the channel's bit rate. */
typedef struct {
	pthread_t thread;
	card_t *card;
	FILE *file;
	int64_t packets;
	volatile int64_t written;
	double rate;
	volatile int stop;
} recording_t;

static void *record_thread(void *arg)
{
	recording_t *rec = arg;
	unsigned char packet[188];
	double carry = 0;
	int percent = -1;

	memset(packet, 0xFF, sizeof packet);
	packet[0] = 0x47;
	packet[1] = 0x1F;
	packet[2] = 0xFF;
	packet[3] = 0x10;
	if (rec->rate <= 0) {
		if (rec->card->on_status)
			rec->card->on_status(1);	/* no sync bytes: nothing to record */
		return NULL;
	}
	while (!rec->stop && (rec->packets <= 0 || rec->written < rec->packets)) {
		int64_t n = take(&carry, rec->rate / 1504 / 10);

		if (rec->card->record_paused)
			n = 0;
		if (rec->packets > 0 && rec->written + n > rec->packets)
			n = rec->packets - rec->written;
		for (int64_t i = 0; i < n; i++)
			fwrite(packet, 1, sizeof packet, rec->file);
		fflush(rec->file);
		rec->written += n;
		if (rec->packets > 0 && rec->card->on_progress && rec->written * 100 / rec->packets != percent) {
			percent = (int)(rec->written * 100 / rec->packets);
			rec->card->on_progress(percent);
		}
		usleep(100000);
	}
	if (!rec->stop && rec->card->on_status)
		rec->card->on_status(0);	/* done */
	return NULL;
}

int record_start(card_t *c, const char *file, int64_t packets)
{
	recording_t *rec;
	reading_t r = card_read(c);
	char path[4096], *p;

	record_stop(c);
	if (!file || !strncasecmp(file, "UDP", 3) || (rec = calloc(1, sizeof *rec)) == NULL)
		return 0;
	/* the program names the file the Windows way, with backslashes */
	snprintf(path, sizeof path, "%s", file);
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	if ((rec->file = fopen(path, "wb")) == NULL) {
		free(rec);
		return 0;
	}
	rec->card = c;
	rec->packets = packets;
	rec->rate = bit_rate(c, &r);
	if (pthread_create(&rec->thread, NULL, record_thread, rec) != 0) {
		fclose(rec->file);
		free(rec);
		return 0;
	}
	c->rec = rec;
	return 1;
}

/* Packets still to write; 0 when nothing is recording. */
int64_t record_left(card_t *c)
{
	recording_t *rec = c->rec;

	return rec && rec->packets > rec->written ? rec->packets - rec->written : 0;
}

void record_stop(card_t *c)
{
	recording_t *rec = c ? c->rec : NULL;

	if (!rec)
		return;
	rec->stop = 1;
	pthread_join(rec->thread, NULL);
	fclose(rec->file);
	free(rec);
	c->rec = NULL;
}
