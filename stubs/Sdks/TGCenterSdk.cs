// Stand-in for the policy and customer-service SDK (TGCenterSdk): a consent flag the host sets, policy pages opened by URL, support logged.
using UnityEngine;

namespace TGCenterSdk.Api
{
    public static class TGCenter
    {
        /// <summary>Not SDK API: the host says whether the player agreed to the policy in the SDK's own dialog.</summary>
        public static bool UserAgreed = true;

        public static bool IsUserAgreePolicy() { return UserAgreed; }
    }

    public class PrivacyPolicyHelper
    {
        public static readonly PrivacyPolicyHelper Instance = new PrivacyPolicyHelper();
        public void JumpToUserAgreement() { Application.OpenURL("https://policy.answer.example/user-agreement"); }
        public void JumpToPrivacyPolicy() { Application.OpenURL("https://policy.answer.example/privacy-policy"); }
    }

    public class UdeskHelper
    {
        public static readonly UdeskHelper Instance = new UdeskHelper();
        public void EnterUdesk() { Debug.Log("UdeskHelper.EnterUdesk: customer service opened"); }
    }
}
