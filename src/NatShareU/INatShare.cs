using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace NatShareU
{
    #region --Op--
    /// <summary>
    /// Platform sharing backend. The share methods report two separate outcomes: the bool return
    /// only says whether the share sheet opened, while completion arrives later through the
    /// callback. SaveToCameraRoll is overloaded: a byte array is read as PNG image data, a string
    /// as a video file path.
    /// </summary>
    public interface INatShare
    {
        /// <summary>
        /// Share text
        /// </summary>
        /// <param name="text">Text to share</param>
        /// <param name="callback">Callback to invoke when sharing is completed. Will never be null.</param>
        /// <returns>True if the share sheet was successfully opened</returns>
        bool ShareText (string text, ShareCallback callback);

        /// <summary>
        /// Share a PNG image via a message
        /// </summary>
        /// <param name="pngData">PNG image data to share</param>
        /// <param name="message">Text message to accompany the image</param>
        /// <param name="callback">Callback to invoke when sharing is completed. Will never be null.</param>
        /// <returns>True if the share sheet was successfully opened</returns>
        bool ShareImage (byte[] pngData, string message, ShareCallback callback);

        /// <summary>
        /// Share media with a message
        /// </summary>
        /// <param name="path">Path to media file to share</param>
        /// <param name="message">Text message to accompany the media</param>
        /// <param name="callback">Callback to invoke when sharing is completed. Will never be null.</param>
        /// <returns>True if the share sheet was successfully opened</returns>
        bool ShareMedia (string path, string message, ShareCallback callback);

        /// <summary>
        /// Save a PNG image to the Camera Roll / Gallery
        /// </summary>
        /// <param name="pngData">PNG image data to save</param>
        /// <returns>True if the image was successfully saved</returns>
        bool SaveToCameraRoll (byte[] pngData);

        /// <summary>
        /// Save a video to the Camera Roll / Gallery
        /// </summary>
        /// <param name="videoPath">Path to the video file to save</param>
        /// <returns>True if the video was successfully saved</returns>
        bool SaveToCameraRoll (string videoPath);

        /// <summary>
        /// Get a video thumbnail at the specified time
        /// </summary>
        /// <param name="videoPath">Path to the video file to extract thumbnail from</param>
        /// <param name="time">Time to extract thumbnail</param>
        /// <returns>Video thumbnail image file, or `null` when thumbnail cannot be extracted</returns>
        Texture2D GetThumbnail (string videoPath, float time);
    }
    #endregion
}
