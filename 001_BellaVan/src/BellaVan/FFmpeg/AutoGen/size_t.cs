/*
 * Wraps one 32-bit unsigned value in a struct with sequential layout.
 */
using System.Runtime.InteropServices;
using BellaVan.FFmpeg.AutoGen;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;


namespace BellaVan.FFmpeg.AutoGen
{
    [StructLayout(LayoutKind.Sequential)]
    public struct size_t
    {
        public uint value;
    }
}
