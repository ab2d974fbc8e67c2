// Stand-in for VkNet (not served): only the members the Social app calls.
using System;
using System.Threading.Tasks;
using VkNet.Model;

namespace VkNet
{
    /// <summary>Entry point: each category method calls one VK API method over HTTPS.</summary>
    public class VkApi
    {
        private readonly VkRequester _requester = new VkRequester();

        public VkApi()
        {
            Account = new VkAccountMethods(_requester);
            Utils = new VkUtilsMethods(_requester);
            Photo = new VkPhotoMethods(_requester);
            Docs = new VkDocsMethods(_requester);
            Wall = new VkWallMethods(_requester);
        }

        public VkAccountMethods Account { get; }

        public VkUtilsMethods Utils { get; }

        public VkPhotoMethods Photo { get; }

        public VkDocsMethods Docs { get; }

        public VkWallMethods Wall { get; }

        /// <summary>Stores the token; the first real call validates it.</summary>
        public Task AuthorizeAsync(ApiAuthParams @params)
        {
            _requester.AccessToken = @params.AccessToken;
            return Task.CompletedTask;
        }
    }
}
