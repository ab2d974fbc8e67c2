// Stand-in for VkNet (not served): only the members the Social app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VkNet.Model.Attachments;
using VkNet.Model.RequestParams;

namespace VkNet.Model
{
    public class VkAccountMethods
    {
        private readonly VkRequester _requester;

        internal VkAccountMethods(VkRequester requester)
        {
            _requester = requester;
        }

        /// <summary>account.getProfileInfo: the parsed profile object.</summary>
        public Task<JToken> GetProfileInfoAsync()
        {
            return _requester.CallAsync("account.getProfileInfo");
        }
    }

    public class VkUtilsMethods
    {
        private readonly VkRequester _requester;

        internal VkUtilsMethods(VkRequester requester)
        {
            _requester = requester;
        }

        /// <summary>utils.resolveScreenName: Id is null when the name is unknown.</summary>
        public ResolvedScreenName ResolveScreenName(string screenName)
        {
            var response = _requester.Call("utils.resolveScreenName", new Dictionary<string, string> { ["screen_name"] = screenName });
            var found = response as JObject;
            return new ResolvedScreenName
            {
                Id = (long?)found?["object_id"],
            };
        }
    }

    public class VkPhotoMethods
    {
        private readonly VkRequester _requester;

        internal VkPhotoMethods(VkRequester requester)
        {
            _requester = requester;
        }

        /// <summary>photos.getWallUploadServer.</summary>
        public VkUploadServer GetWallUploadServer()
        {
            return VkUploadServer.From(_requester.Call("photos.getWallUploadServer"));
        }

        /// <summary>photos.saveWallPhoto with the server, photo and hash the upload server returned.</summary>
        public List<Photo> SaveWallPhoto(string response, ulong? userId)
        {
            var upload = VkRequester.ParseUpload(response);
            var parameters = new Dictionary<string, string>
            {
                ["server"] = (string)upload["server"],
                ["photo"] = (string)upload["photo"],
                ["hash"] = (string)upload["hash"],
                ["user_id"] = userId?.ToString(),
            };
            return _requester.Call("photos.saveWallPhoto", parameters)
                .Select(item => new Photo { Id = (long?)item["id"], OwnerId = (long?)item["owner_id"] })
                .ToList();
        }
    }

    public class VkDocsMethods
    {
        private readonly VkRequester _requester;

        internal VkDocsMethods(VkRequester requester)
        {
            _requester = requester;
        }

        /// <summary>docs.getWallUploadServer.</summary>
        public VkUploadServer GetWallUploadServer()
        {
            return VkUploadServer.From(_requester.Call("docs.getWallUploadServer"));
        }

        /// <summary>docs.save with the "file" the upload server returned.</summary>
        public List<Attachment> Save(string file, string title)
        {
            var upload = VkRequester.ParseUpload(file);
            var parameters = new Dictionary<string, string>
            {
                ["file"] = (string)upload["file"],
                ["title"] = title,
            };
            var response = _requester.Call("docs.save", parameters);
            // Version 5.131 answers {type, doc}
            var doc = response["doc"];
            return new List<Attachment>
            {
                new Attachment
                {
                    Instance = new Document { Id = (long?)doc["id"], OwnerId = (long?)doc["owner_id"] }
                }
            };
        }
    }

    public class VkWallMethods
    {
        private readonly VkRequester _requester;

        internal VkWallMethods(VkRequester requester)
        {
            _requester = requester;
        }

        /// <summary>wall.post: returns the new post's id.</summary>
        public long Post(WallPostParams @params)
        {
            var attachments = @params.Attachments?.Select(a => a.ToString()).ToList();
            var parameters = new Dictionary<string, string>
            {
                ["owner_id"] = @params.OwnerId?.ToString(),
                ["message"] = @params.Message,
                ["attachments"] = attachments != null && attachments.Count > 0 ? string.Join(",", attachments) : null,
            };
            return (long)_requester.Call("wall.post", parameters)["post_id"];
        }
    }
}
