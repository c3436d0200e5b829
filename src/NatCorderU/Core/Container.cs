using NatCorderU.Docs;

namespace NatCorderU.Core
{
    #region --Data Types--

    /// <summary>
    /// Supported recording output containers
    /// </summary>
    [Doc(@"Container")]
    public enum Container : byte
    {
        /// <summary>
        /// MP4 output for video and audio
        /// </summary>
        [Doc(@"ContainerMP4", @"ContainerMP4Discussion")]
        MP4 = 1 << 0,

        /// <summary>
        /// GIF output for video only
        /// </summary>
        [Doc(@"ContainerGIF", @"ContainerGIFDiscussion")]
        GIF = 1 << 1
    }

    /// <summary>
    /// Callback for handling when a recording has finished and is ready for consumption
    /// </summary>
    /// <param name="path">Path to the finished recording file</param>
    [Doc(@"RecordingCallback")]
    public delegate void RecordingCallback (string path);
    #endregion
}
