/*
 * A runtime callbacks subclass whose single override always returns an empty user id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId ()
        {
            return string.Empty;
        }
    }
}
