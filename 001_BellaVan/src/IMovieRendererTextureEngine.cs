/*
 * Defines a movie texture engine's playback states numbered 0 to 6 and its media error codes,
 * whose values are set explicitly, including negative ones.
 */
using UnityEngine;

public enum IMovieTextureEngineState
{
	NOT_READY = 0,
	READY = 1,
	END = 2,
	PLAYING = 3,
	PAUSED = 4,
	STOPPED = 5,
	ERROR = 6
}

public enum IMovieTextureEngineError
{
    MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
    MEDIA_ERROR_IO = -1004,
    MEDIA_ERROR_MALFORMED = -1007,
    MEDIA_ERROR_TIMED_OUT = -110,
    MEDIA_ERROR_UNSUPPORTED = -1010,
    MEDIA_ERROR_SERVER_DIED = 100,
    MEDIA_ERROR_UNKNOWN = 1
}
