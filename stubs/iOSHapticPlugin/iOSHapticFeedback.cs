// Stand-in for the iOS haptic feedback plugin (namespace iOSHapticPlugin): this machine has no haptics, so
// IsSupported() is false; each feedback asked for while enabled is recorded so that results can be read.
using System.Collections.Generic;

namespace iOSHapticPlugin
{
    public class iOSHapticFeedback
    {
        public enum iOSFeedbackType { None, SelectionChange, ImpactLight, Success }

        public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

        /// <summary>The feedbacks triggered while enabled, in order (the stand-in's record).</summary>
        public readonly List<iOSFeedbackType> Triggered = new List<iOSFeedbackType>();

        public bool IsEnabled { get; set; } = true;

        public bool IsSupported() { return false; }

        public void Trigger(iOSFeedbackType feedbackType)
        {
            if (IsEnabled) Triggered.Add(feedbackType);
        }
    }
}
