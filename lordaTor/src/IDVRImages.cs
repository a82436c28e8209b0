using System.Net;

namespace lordaTor
{
    /// <summary>
    /// Provide a method to get the data of using SEQUENCE_PLAY command from DVR through HTTP.
    /// </summary>
    public interface IDVRImages
    {
        /// <summary>
        /// Get the data of using SEQUENCE_PLAY command from DVR through HTTP.
        /// </summary>
        /// <param name="SequencePlayUri">The uri which is calling the DVR SP command</param>
        /// <param name="millisecondTimeOutInterval">The count of milliseconds to time out before the request times out.</param>
        /// <param name="ImageDataArray">Exporting the result data array</param>
        /// <param name="ErrorResponseMessage">Exporting the error message</param>
        /// <param name="wp">The proxy that is used for the request to the DVR-Server.</param>
        /// <returns>whether have errors occurs or not.</returns>
        bool GetImages(System.Uri SequencePlayUri, int millisecondTimeOutInterval, out SequenceImageData[] ImageDataArray, out string ErrorResponseMessage, WebProxy wp);

    }
}
