// Stand-in for Unity's iPhoneUtils genuine-app check: a licence check, so it always refuses.
namespace UnityEngine {
    public static class iPhoneUtils {
        public static bool isApplicationGenuineAvailable { get { return true; } }
        /// <summary>
        /// Fixed here; Unity reports whether the build was altered.
        /// </summary>
        public static bool isApplicationGenuine { get { return false; } }
    }
}
