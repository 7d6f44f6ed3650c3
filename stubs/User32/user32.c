/*
 * Stand-in for RegisterWindowMessage of the Windows library user32.dll, which Mono on Linux does
 * not have. The admin program reaches it through its own [DllImport("user32.dll")] and the dllmap
 * in its cs_wfapp.exe.config. Like the original, it hands out one message number per name (names
 * compare without case): the same name gets the same number, new names get the next number from
 * 0xC000 up; 0 means no number (no name, or all numbers taken).
 */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define FIRST_MESSAGE 0xC000u
#define MESSAGE_COUNT 0x4000u

static char *names[MESSAGE_COUNT];
static unsigned int used;
static pthread_mutex_t names_lock = PTHREAD_MUTEX_INITIALIZER;

unsigned int RegisterWindowMessage(const char *name)
{
	unsigned int i, message = 0;

	if (name == NULL || name[0] == '\0')
		return 0;

	pthread_mutex_lock(&names_lock);
	for (i = 0; i < used; i++) {
		if (strcasecmp(names[i], name) == 0) {
			message = FIRST_MESSAGE + i;
			break;
		}
	}
	if (message == 0 && used < MESSAGE_COUNT) {
		names[used] = strdup(name);
		if (names[used] != NULL)
			message = FIRST_MESSAGE + used++;
	}
	pthread_mutex_unlock(&names_lock);
	return message;
}
