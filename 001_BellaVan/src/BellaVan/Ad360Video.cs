/*
 * Declares shared BellaVan enums for ad lifecycle state, how video or image content is laid out
 * for rendering, and video quality tiers, plus the SDK version constant.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BellaVan
{
	public enum AdState
	{
		Idle,
		Loading,
		Ready,
		Showing,
		Completed,
        Failed
    }

	public enum RenderingType
	{
		Video360Mono,    
		Video360Stereo,
        Video180Mono,
        Video180Stereo,
        Video2D,
        Image2D,
        Image2DPanorama,
        Image360Mono,
        Image360Stereo
    }

    public enum VideoQualityType
    {
        Quality480P,
        Quality720P,
        Quality1080P,
        Quality4K,
        Quality8K
    }

    public static class SDK
    {
        public const String SDK_VERSION = "2.2.2";
    }
}
