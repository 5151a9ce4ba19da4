// Stand-in for the privacy-policy window plugin: onClosed is raised when the player closes the window.
// The window shows on phones only, so nothing raises it here.
using System;

namespace MIVEFEN.Other.Info
{
    public static class PrivacyPolicy
    {
        public static Action<bool> onClosed;
    }
}
