/* Stand-in for the ad SDK's iOS side, the functions that VungleAdIOS imports from "__Internal": no
 * ad service runs here, so each prints one line with its arguments, as a device log would. A C#
 * bool arrives as a 4-byte int. */
#include <stdarg.h>
#include <stdio.h>

static int ad_cached = 0;

/* Flushes each line, so that it stands in order with what the managed side prints. */
static void log_call(const char *format, ...) {
	va_list args;
	va_start(args, format);
	printf("[ios] ");
	vprintf(format, args);
	printf("\n");
	fflush(stdout);
	va_end(args);
}

/* A play plays the cached ad and caches the next one at once. */
static const char *play(void) {
	return ad_cached ? "plays the cached ad" : "no ad cached";
}

void _em_VungleAd_Init(const char *appId, int backButtonImmediatelyEnabled, int soundEnabled, int orientation, int debugMode) {
	log_call("_em_VungleAd_Init(%s, %d, %d, %d, %d)", appId, backButtonImmediatelyEnabled, soundEnabled, orientation, debugMode);
	if (appId[0] != '\0') {
		ad_cached = 1;
	}
}

void _em_VungleAd_PlayAd(void) {
	log_call("_em_VungleAd_PlayAd(): %s", play());
}

void _em_VungleAd_PlayAd_With_Config(int backButtonImmediatelyEnabled, int soundEnabled, int orientation) {
	log_call("_em_VungleAd_PlayAd_With_Config(%d, %d, %d): %s", backButtonImmediatelyEnabled, soundEnabled, orientation, play());
}

void _em_VungleAd_PlayIncentivizedAd(const char *userId) {
	log_call("_em_VungleAd_PlayIncentivizedAd(%s): %s", userId, play());
}

void _em_VungleAd_PlayIncentivizedAd_With_Config(const char *userId, int backButtonImmediatelyEnabled, int soundEnabled, int orientation) {
	log_call("_em_VungleAd_PlayIncentivizedAd_With_Config(%s, %d, %d, %d): %s", userId, backButtonImmediatelyEnabled, soundEnabled, orientation, play());
}

void _em_VungleAd_onFocusGot(void) {
	log_call("_em_VungleAd_onFocusGot()");
}

void _em_VungleAd_onFocusLost(void) {
	log_call("_em_VungleAd_onFocusLost()");
}

int _em_VungleAd_IsAdCached(void) {
	log_call("_em_VungleAd_IsAdCached(): %d", ad_cached);
	return ad_cached;
}
