/*
 * Provides stateless helpers for 2D angle math in radians, snapping and rounding to increments,
 * random picks, and number-to-text formatting. Several methods build on each other: ClampAngle
 * feeds AngleDiff, the float SnapValue feeds the Vector2 overload and SkewTowardsIncrement, and
 * PadThousandString fills the lower groups in ConvertToScore. As AngleToVector shows, an angle of
 * 0 points along -y and π/2 along +x. The only state involved is Unity's global random generator;
 * IAPManager uses StringNumberOnly to strip localized price text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvelia
{
    public static class RUtility
    {
        /// <summary>
        /// Radians named by their degree value, e.g. RAD_90 is π/2.
        /// </summary>
        public const float RAD_360 = 2 * Mathf.PI;
        public const float RAD_270 = 1.5f * Mathf.PI;
        public const float RAD_180 = Mathf.PI;
        public const float RAD_135 = 0.75f * Mathf.PI;
        public const float RAD_120 = (2.0f * Mathf.PI) / 3.0f;
        public const float RAD_90 = 0.5f * Mathf.PI;
        public const float RAD_60 = (1.0f * Mathf.PI) / 3.0f;
        public const float RAD_45 = 0.25f * Mathf.PI;
        public const float RAD_30 = (1 / 6.0f) * Mathf.PI;
        public const float RAD_15 = (1 / 12.0f) * Mathf.PI;
        public const float RAD_1 = (1 / 180.0f) * Mathf.PI;
        public const float RAD_0 = 0;

        /// <summary>
        /// Rounds up toward positive infinity to a multiple of inc: 7 with inc 5 gives 1.4,
        /// truncated to 1, then bumped to 10; -7 gives -1.4, truncated toward zero to -1, so -5.
        /// </summary>
        public static float RoundUpToIncrement(float value, float inc)
        {
            float rem = value / inc;
            int rem_floor = (int)rem;
            if (rem - rem_floor > 0)
            {
                return (rem_floor + 1) * inc;
            }
            else
            {
                return rem_floor * inc;
            }
        }

        /// <summary>
        /// v is a struct copy, so the caller's vector is left unchanged.
        /// </summary>
        public static Vector2 SnapValue(Vector2 v, float snap_inc)
        {
            v.x = SnapValue(v.x, snap_inc);
            v.y = SnapValue(v.y, snap_inc);
            return v;
        }

        /// <summary>
        /// Rounds to the nearest multiple, halves away from zero: 7 with 5 gives (int)(1.4+0.5)=1,
        /// so 5, and 7.5 gives 10; the mirrored else branch makes -7.5 give -10.
        /// </summary>
        public static float SnapValue(float value, float snap_inc)
        {
            if (value > 0)
            {
                return (snap_inc * (int)((value) / (snap_inc) + 0.5f));
            }
            else
            {
                return (-snap_inc * (int)((-value) / (snap_inc) + 0.5f));
            }
        }

        /// <summary>
        /// Each max comes before its min: mapping from 10..0 to 100..0 turns 5 into 50. Values
        /// outside the first range extrapolate rather than clamp.
        /// </summary>
        public static float MapRange(float range_1_max, float range_1_min, float value_1, float range_2_max, float range_2_min)
        {
            float range_1_size = range_1_max - range_1_min;
            float ratio_in_range_1 = (value_1 - range_1_min) / range_1_size;
            float value_2 = (ratio_in_range_1 * (range_2_max - range_2_min)) + range_2_min;
            return value_2;
        }

        //Linear interpolation b_weight is the chance it will be b
        public static float WeightedAverage(float a, float b, float b_weight)
        {
            // With b_weight 0.25, a=0 and b=8 give 0*0.75 + 8*0.25 = 2.
            float a_weight = 1f - b_weight;
            return ((a * a_weight) + (b * b_weight));
        }

        public static bool RandomBool()
        {
            // Unity's float Range includes both ends, so r lies in [0, 1].
            float r = UnityEngine.Random.Range(0, 1.0f);

            return (r < 0.5f ? true : false);
        }

        public static float RandomSign()
        {
            return (UnityEngine.Random.value > 0.5f) ? (1.0f) : (-1.0f);
        }

        public static bool RandomBool(float chance_of_true)
        {
            // A chance of 0 never yields true, since r is never below 0, while a chance above 1
            // always does.
            float r = UnityEngine.Random.Range(0, 1.0f);

            return (r < chance_of_true ? true : false);
        }

        public static Vector2 RandomUnitVector()
        {
            float rand_rad = UnityEngine.Random.Range(0, RAD_360);
            return AngleToVector(rand_rad);
        }

        public static Vector2 AngleToVector(float angle)
        {
            // Using sin and -cos puts angle 0 at (0, -1) and π/2 at (1, 0).
            Vector2 vec = Vector2.zero;

            vec.x = Mathf.Sin(angle);
            vec.y = -Mathf.Cos(angle);

            return vec;
        }

        public static float VectorToAngle(Vector2 vec)
        {
            // Returns 0 for (0, 1) and -π/2 for (1, 0).
            return Mathf.Atan2(-vec.x, vec.y);
        }

        public static float PointDistance(Vector2 vec1, Vector2 vec2)
        {
            Vector2 diff = Vector2.zero;
            diff.x = vec1.x - vec2.x;
            diff.y = vec1.y - vec2.y;
            return Mathf.Sqrt(diff.x * diff.x + diff.y * diff.y);
        }

        public static float PointDirection(Vector2 vec1, Vector2 vec2)
        {
            Vector2 diff;
            diff.x = vec1.x - vec2.x;
            diff.y = vec1.y - vec2.y;
            // Works on vec1 minus vec2: vec1=(1,0), vec2=(0,0) gives atan2(0, 1)=0, and vec1=(0,1)
            // gives -π/2.
            return Mathf.Atan2(-diff.y, diff.x);
        }

        //Clamps the angle to a 0-360 or (2 * Pi) range
        public static float ClampAngle(float a1)
        {
            // C# % keeps the sign of a1, so the remainder lies in (-2π, 2π), and the steps below
            // fold it into [-π, π], not 0 to 2π: 4 becomes about -2.283 and -4 about 2.283.
            float a1_temp = a1 % RAD_360;

            if (a1_temp > RAD_180)
            {
                a1_temp -= RAD_360;
            }
            else
            if (a1_temp < -RAD_180)
            {
                a1_temp += RAD_360;
            }

            return a1_temp;
        }

        //Returns the shortest path between two angles (in radians returns -PI to +PI)
        public static float AngleDiff(float a1, float a2)
        {
            float temp_a1 = ClampAngle(a1);
            float temp_a2 = ClampAngle(a2);
            float ang_diff = (temp_a2 - temp_a1);

            if (Mathf.Abs(ang_diff) < RAD_180)
                return ang_diff;

            // Moving a1 a full turn takes the other way round: a1=3, a2=-3 give a raw -6, a1
            // becomes about -3.283, and the result is about 0.283.
            if (temp_a1 > temp_a2)
                temp_a1 -= RAD_360;
            else
                temp_a1 += RAD_360;

            ang_diff = temp_a2 - temp_a1;
            return ang_diff;
        }

        public static float SkewTowardsIncrement(float inc, float amt)
        {
            // a is the nearest multiple of inc, and t is the distance from it as a fraction of
            // inc, at most 0.5, so doubling maps t to [0, 1].
            float a = RUtility.SnapValue(amt, inc);
            float t = Mathf.Abs(amt - a) / inc;
            t *= 2.0f;
            // Cubing keeps the weight small near a multiple and lets it reach 1 only halfway
            // between: inc 10 and amt 13 give a=10, t=0.6, weight 0.216.
            float s = Mathfx.Sinerp(a, amt, t * t * t);
            return s;
        }

        // Converts score to string
        public static string ConvertToScore(long i)
        {
            string comma = ",";
            string str = string.Empty;
            // Top range
            if (i >= 1000000000)
            {
                // The leading count of billions stays unpadded; each of the three groups after it
                // is zero-padded to three digits.
                str += ((i - (i % 1000000000))/1000000000).ToString();
                str += comma;
                str += PadThousandString((i % 1000000000 - i % 1000000) / 1000000);
                str += comma;
                str += PadThousandString((i % 1000000 - i % 1000) / 1000);
                str += comma;
                str += PadThousandString(i % 1000);

                return str;
            }

            // Millions
            if (i >= 1000000)
            {
                // 1234567 gives 1, then (234567 - 567)/1000 = 234, then 567, so "1,234,567";
                // padding turns 1000005 into "1,000,005".
                str += ((i - (i % 1000000))/1000000).ToString();
                str += comma;
                str += PadThousandString((i % 1000000 - i % 1000) / 1000);
                str += comma;
                str += PadThousandString(i % 1000);

                return str;
            }

            // Thousands
            if (i >= 1000)
            {
                str += ((i - (i % 1000)) / 1000).ToString();
                str += comma;
                str += PadThousandString(i % 1000);

                return str;
            }

            return i.ToString();
        }

        public static string TwoDigits(int i)
        {
            if (i < 10)
                return "0" + i.ToString();
            return i.ToString();
        }

        public static string PadThousandString(long i)
        {
            // Pads a group of 0 to 999 to three digits: 5 gives "005" and 42 gives "042".
            if (i >= 100)
                return i.ToString();
            if (i >= 10)
                return "0" + i.ToString();
            return "00" + i.ToString();
        }

        // XX%
        public static string FloatToPercent(float pct)
        {
            pct *= 100.0f;
            // The small bump lets a product just under a whole number, such as 28.99999, truncate
            // to 29; otherwise the cast truncates, so 0.257 shows "25%".
            pct += 0.001f;
            return ((int)pct).ToString() + "%";
        }

        public static float NearestStep(float cur_value, float min, float step_value, int steps)
        {
            // Candidates run from min up to min+steps*step_value, and the strict < keeps the first
            // of two equally near: min 0, step 0.5, steps 4 and cur_value 1.3 give 1.5.
            float ret = min;
            float dist = Mathf.Abs(cur_value - min);
            for (int i = 1; i <= steps; i++)
            {
                float f_tmp = min + i*step_value;
                float d_tmp = Mathf.Abs(cur_value - f_tmp);
                if (d_tmp < dist)
                {
                    ret = f_tmp;
                    dist = d_tmp;
                }
            }
            return ret;
        }

        public static string ConvertFloatTo2Dec(float f, bool neg = true)
        {
            if (f < 0.0f)
            {
                if (neg)
                    return "-" + ConvertFloatTo2Dec(-f);
                else
                    return "-.--";
            }

            string str = ((int)f).ToString();
            // Digits are truncated, not rounded: 3.0625 gives dec 6.25, dig 6, and the padding
            // makes "3.06".
            float dec = 100.0f * (f - ((int)f));
            int dig = (int)dec;
            str += ("." + (dig<10?"0":string.Empty) + dig.ToString());

            return str;
        }

        public static string ConvertFloatTo1Dec(float f, bool neg = true)
        {
            if (f < 0.0f)
            {
                if (neg)
                    return "-" + ConvertFloatTo1Dec(-f);
                else
                    return "-.-";
            }

            string str = ((int)f).ToString();
            float dec = 10.0f * (f - ((int)f));
            int dig = (int)(dec);
            str += ("." + dig.ToString());

            return str;
        }

        public static string ConvertFloatToSeconds(float time, bool show_hundredths = false)
        {
            // Any negative time shows "0:00", even with show_hundredths set.
            if(time<0)
                return "0:00";

            // Minutes are not capped, so 3600 gives "60:00"; 125.5 gives "2:05", and with
            // hundredths (125.5-120-5)*100=50 gives "2:05.50".
            int minute = (int)(time / 60f);
            int second = (int)(time) - (minute * 60);
            string s;
            s = minute.ToString() + ":" + (second<10? "0" : string.Empty) + second.ToString();
            if(show_hundredths)
            {
                int hundredths = (int)((time - minute*60 - second)*100);
                s += (".");
                s += (hundredths<10?"0":string.Empty) + hundredths.ToString();
            }
            return s;
        }

        public static bool StringStartsWith(string original, string start)
        {
            // Compares characters one by one by code value, with no culture rules, so an empty
            // start always matches.
            int len_orig = original.Length;
            int len_start = start.Length;
            if (len_orig < len_start)
                return false;
            for (int i = 0; i < len_start; i++)
            {
                if (original[i] != start[i])
                    return false;
            }

            return true;
        }

        public static string StringNumberOnly(string original)
        {
            int len_orig = original.Length;
            string ret = string.Empty;
            for (int i = 0; i < len_orig; i++)
            {
                // Keeps only digits, commas and periods, so "$1,234.56" becomes "1,234.56", and
                // text with none of these yields an empty string.
                if (original [i] == ',' ||
                    original [i] == '.' ||
                    original [i] == '0' ||
                    original [i] == '1' ||
                    original [i] == '2' ||
                    original [i] == '3' ||
                    original [i] == '4' ||
                    original [i] == '5' ||
                    original [i] == '6' ||
                    original [i] == '7' ||
                    original [i] == '8' ||
                    original [i] == '9') {
                    ret += original [i];
                }
            }

            return ret;
        }
    }
}
