/*
 * Creates Unity Keyframe values whose left and right tangents can have different modes, by editing
 * the struct's non-public m_TangentMode int through reflection. GetNew boxes a fresh Keyframe into
 * an object, so SetKeyBroken and each SetKeyTangentMode call change that same boxed copy. It then
 * unboxes the copy and, for a Stepped side, sets that tangent to positive infinity. In the int,
 * bit 0 marks the key broken, bits 1-2 (mask 6) hold the left mode and bits 3-4 (mask 24) hold the
 * right mode.
 */
using System.Reflection;
using CurveExtended;
using UnityEngine;

namespace CurveExtended
{
    public class KeyframeUtil
    {
        public static Keyframe GetNew(float time, float value, TangentMode leftAndRight)
        {
            return GetNew(time, value, leftAndRight, leftAndRight);
        }

        public static Keyframe GetNew(float time, float value, TangentMode left, TangentMode right)
        {
            // Kept as object because FieldInfo.SetValue on a struct changes the boxed instance;
            // passing a Keyframe variable instead would box a temporary copy, and every write
            // would be lost.
            object keyframe = new Keyframe(time, value);
            SetKeyBroken(keyframe, true);
            SetKeyTangentMode(keyframe, 0, left);
            SetKeyTangentMode(keyframe, 1, right);
            Keyframe kf = (Keyframe) keyframe;
            if (left == TangentMode.Stepped)
            {
                kf.inTangent = float.PositiveInfinity;
            }
            if (right == TangentMode.Stepped)
            {
                kf.outTangent = float.PositiveInfinity;
            }
            return kf;
        }

        public static void SetKeyTangentMode(object keyframe, int leftRight, TangentMode mode)
        {
            var keyframeType = typeof (Keyframe);
            var tangentModeField = keyframeType.GetField("m_TangentMode",
                                                         BindingFlags.NonPublic
                                                         | BindingFlags.Instance | BindingFlags.Public);
            int tangentMode = (int) tangentModeField.GetValue(keyframe);

            if (leftRight == 0)
            {
                // Clears bits 1-2, then writes the mode shifted into them; for example, a mode
                // value of 2 on a field of 0 gives 0 | (2 << 1) = 4.
                tangentMode &= ~6;
                tangentMode |= (int) mode << 1;
            }
            else
            {
                tangentMode &= ~24;
                tangentMode |= (int) mode << 3;
            }

            tangentModeField.SetValue(keyframe, tangentMode);

            // Reads the stored int back. A mode value above 3 spills out of its two bits: for
            // example, 4 << 1 = 8 lands in the right-side bits, reads back as 0 on the left, and
            // is logged.
            if (GetKeyTangentMode(tangentMode, leftRight) != mode)
            {
                Debug.Log("bug");
            }
        }

        public static TangentMode GetKeyTangentMode(int tangentMode, int leftRight)
        {
            if (leftRight == 0) return (TangentMode) ((tangentMode & 6) >> 1);
            return (TangentMode) ((tangentMode & 24) >> 3);
        }

        public static TangentMode GetKeyTangentMode(Keyframe keyframe, int leftRight)
        {
            var keyframeType = typeof (Keyframe);
            var tangentModeField = keyframeType.GetField("m_TangentMode",
                                                         BindingFlags.NonPublic
                                                         | BindingFlags.Instance | BindingFlags.Public);
            int tangentMode = (int) tangentModeField.GetValue(keyframe);

            if (leftRight == 0) return (TangentMode) ((tangentMode & 6) >> 1);
            return (TangentMode) ((tangentMode & 24) >> 3);
        }

        public static void SetKeyBroken(object keyframe, bool broken)
        {
            var keyframeType = typeof (Keyframe);
            var tangentModeField = keyframeType.GetField("m_TangentMode",
                                                         BindingFlags.NonPublic
                                                         | BindingFlags.Instance | BindingFlags.Public);
            int tangentMode = (int) tangentModeField.GetValue(keyframe);

            if (broken)
            {
                tangentMode |= 1;
            }
            else
            {
                tangentMode &= ~1;
            }

            tangentModeField.SetValue(keyframe, tangentMode);
        }
    }
}
