using NatCorderU.Core.Timing;
using UnityEngine;

namespace NatCorderU.Core.Platforms
{
    /// <summary>
    /// Native media recorder
    /// </summary>
    public interface INatCorder : IClock
    {
        #region --Op--
        /// <summary>
        /// Returns true if the media recorder is recording
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Start recording audio and video
        /// </summary>
        /// <param name="container">Output container</param>
        /// <param name="videoFormat">Video format</param>
        /// <param name="audioFormat">Audio format</param>
        /// <param name="recordingCallback">The callback to handle the finished recording</param>
        void StartRecording(Container container, VideoFormat videoFormat, AudioFormat audioFormat, RecordingCallback recordingCallback);

        /// <summary>
        /// Finish recording audio and video
        /// </summary>
        void StopRecording();
        #endregion


        #region --Media--
        /// <summary>
        /// Acquire the next frame buffer for the display to render into
        /// </summary>
        /// <returns>Texture to render the frame into</returns>
        RenderTexture AcquireFrame();

        /// <summary>
        /// Commit a frame with timestamp
        /// </summary>
        /// <param name="frame">Texture containing rendered frame</param>
        /// <param name="timestamp">Frame timestamp in nanoseconds</param>
        void CommitFrame(RenderTexture frame, long timestamp);

        /// <summary>
        /// Commit an audio buffer
        /// </summary>
        /// <param name="sampleBuffer">Interleaved float32 PCM in Unity's native sample rate</param>
        /// <param name="timestamp">Sample buffer timestamp in nanoseconds</param>
        void CommitSamples(float[] sampleBuffer, long timestamp);
        #endregion
    }
}
