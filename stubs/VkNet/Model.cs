// Stand-in for VkNet (not served): only the members the Social app calls.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using VkNet.Model.Attachments;

namespace VkNet.Model
{
    public class ApiAuthParams
    {
        public string AccessToken { get; set; }
    }

    public class Attachment
    {
        public MediaAttachment Instance { get; set; }
    }

    /// <summary>Answer of utils.resolveScreenName.</summary>
    public class ResolvedScreenName
    {
        public long? Id { get; set; }
    }

    /// <summary>Answer of photos/docs.getWallUploadServer.</summary>
    public class VkUploadServer
    {
        public Uri UploadUrl { get; set; }

        internal static VkUploadServer From(JToken response)
        {
            return new VkUploadServer { UploadUrl = new Uri((string)response["upload_url"]) };
        }
    }
}

namespace VkNet.Model.Attachments
{
    /// <summary>A VK media object; ToString() gives the attachment id, e.g. "photo123_456".</summary>
    public abstract class MediaAttachment
    {
        public long? OwnerId { get; set; }

        public long? Id { get; set; }

        protected abstract string TypeName { get; }

        /// <summary>
        /// In this stub, ToString always gives type, owner and id, e.g. "photo123_456", and a null
        /// OwnerId or Id simply drops out of the text; VkNet's MediaAttachment also appends the
        /// access key when one is set.
        /// </summary>
        public override string ToString()
        {
            return TypeName + OwnerId + "_" + Id;
        }
    }

    public class Photo : MediaAttachment
    {
        protected override string TypeName => "photo";
    }

    public class Document : MediaAttachment
    {
        protected override string TypeName => "doc";
    }
}

namespace VkNet.Model.RequestParams
{
    public class WallPostParams
    {
        public string Message { get; set; }

        public IEnumerable<MediaAttachment> Attachments { get; set; }

        public long? OwnerId { get; set; }
    }
}
