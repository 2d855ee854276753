// Stand-in for the maker's subscription (licence) client, UPSClient_PCL. It stands for a licence
// server and always refuses: every answer grants no subscription. Nothing can make it grant.
using System;
using System.Collections.Generic;

namespace UPSClient_PCL
{
    public class SubscriptionRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }

    public class DivisionInformation
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FolderId { get; set; }
    }

    public class SubscriptionResponse
    {
        public string SubscriptionType { get; set; }
        public string SubscriptionStatus { get; set; }
        public DateTime FinishDate { get; set; }
        public List<DivisionInformation> Divisions { get; set; } = new List<DivisionInformation>();
        public string Drive365OrganizationFolderId { get; set; }
    }

    public class SubscriptionClient
    {
        private readonly string _apiUrl;

        public SubscriptionClient() : this("https://www.docservice.example/ups/api/")
        {
        }

        public SubscriptionClient(string apiUrl)
        {
            _apiUrl = apiUrl;
        }

        public SubscriptionResponse GetSubscriptionInfo(SubscriptionRequest request)
        {
            return new SubscriptionResponse
            {
                SubscriptionType = null,
                SubscriptionStatus = "None",
                FinishDate = DateTime.MinValue,
                Drive365OrganizationFolderId = null
            };
        }
    }
}
