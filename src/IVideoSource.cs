/*
 * Declares a disposable video source contract and a four-value phase enum.
 */
using System;

namespace App
{
    internal interface IVideoSource : IDisposable
    {
        string VideoPath { get; }
        /// <summary>
        /// Takes a separate unsigned length alongside the byte array.
        /// </summary>
        void WriteChunk(byte[] data, uint length);
    }
    internal enum Phase
    {
        Idle,
        Loading,
        Playing,
        Stopped
    }
}
