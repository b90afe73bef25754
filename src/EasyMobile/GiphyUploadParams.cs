using UnityEngine;

namespace EasyMobile
{
    /// <summary>
    /// A struct that contains all the necessary information for uploading a gif to Giphy.
    /// </summary>
    /// <remarks>See the Giphy API reference at https://github.com/Giphy/GiphyAPI#upload-api-parameters for more details.</remarks>
    public struct GiphyUploadParams
    {
        /// <summary>
        /// Path of the local image used to upload to Giphy.
        /// </summary>
        public string localImagePath;

        /// <summary>
        /// URL of the source image used to upload to Giphy. This field is ignored if <c>localImagePath</c> is specified.
        /// </summary>
        public string sourceImageUrl;

        /// <summary>
        /// Comma (,) separated list of tags to attach to the gif.
        /// </summary>
        public string tags;

        /// <summary>
        /// A longer URL to link this gif back to.
        /// </summary>
        public string sourcePostUrl;

        /// <summary>
        /// Hides the gif from Giphy search and other places where user-generated content is shown.
        /// </summary>
        public bool isHidden;
    }
}
