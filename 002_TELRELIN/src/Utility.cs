using System;

namespace TELRELIN
{
    /// <summary>
    /// Small helpers shared by the screens and the battle code: random numbers, colours and the
    /// server's time format. The forms that take a Random draw from that seeded generator, so a
    /// battle replays the same from its seed; the forms without one draw from a shared generator
    /// that Initialize seeds from the clock.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Start of the server's time values: seconds since 1970-01-01 00:00 UTC. Battle seeds and
        /// mail ids count from here, so both clients get the same date from the same value.
        /// </summary>
        public static readonly DateTime g_StartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static Random s_Random = new Random(Environment.TickCount);

        /// <summary>
        /// Seeds the shared generator from the clock; called once at start-up.
        /// </summary>
        public static void Initialize()
        {
            s_Random = new Random((int)DateTime.UtcNow.Ticks);
        }

        /// <summary>
        /// A number from 0 up to but not including max, drawn from r.
        /// </summary>
        public static int GetRandomInt(Random r, int max)
        {
            return r.Next(max);
        }

        /// <summary>
        /// A number from min up to but not including max, drawn from r; e.g. (r, 1, 4) gives 1, 2
        /// or 3.
        /// </summary>
        public static int GetRandomInt(Random r, int min, int max)
        {
            return r.Next(min, max);
        }

        /// <summary>
        /// A number from 0 up to but not including int.MaxValue.
        /// </summary>
        public static int GetRandomInt()
        {
            return s_Random.Next();
        }

        /// <summary>
        /// A number from 0 up to but not including max.
        /// </summary>
        public static int GetRandomInt(int max)
        {
            return s_Random.Next(max);
        }

        /// <summary>
        /// A number from min up to but not including max.
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            return s_Random.Next(min, max);
        }

        /// <summary>
        /// A number from min up to but not including max.
        /// </summary>
        public static float GetRandomFloat(float min, float max)
        {
            return min + (max - min) * s_Random.NextFloat();
        }

        /// <summary>
        /// True with a chance of nPercent out of 100, drawn from r. One number is drawn every time,
        /// even for 0 or 100, so the sequence does not depend on the chance.
        /// </summary>
        public static bool Prob100(Random r, int nPercent)
        {
            return r.Next(100) < nPercent;
        }

        /// <summary>
        /// True with a chance of nPercent out of 100.
        /// </summary>
        public static bool Prob100(int nPercent)
        {
            return Prob100(s_Random, nPercent);
        }

        /// <summary>
        /// True with a chance of nPermille out of 1000, drawn from r.
        /// </summary>
        public static bool Prob1000(Random r, int nPermille)
        {
            return r.Next(1000) < nPermille;
        }

        public static UnityEngine.Color NewColor(byte r, byte g, byte b, byte a)
        {
            return new UnityEngine.Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// uColor is 0xAARRGGBB, e.g. 0xFF00FF00 is opaque green.
        /// </summary>
        public static UnityEngine.Color NewColor(uint uColor)
        {
            return NewColor((byte)(uColor >> 16), (byte)(uColor >> 8), (byte)uColor, (byte)(uColor >> 24));
        }

        /// <summary>
        /// The current time in whole seconds since g_StartTime.
        /// </summary>
        public static long Time()
        {
            return (long)(DateTime.UtcNow - g_StartTime).TotalSeconds;
        }

        /// <summary>
        /// A UTC time in the server's 64-bit form: whole seconds since g_StartTime in the upper 32
        /// bits and 0 below, the same form as the upper half of a mail's lUniqID.
        /// </summary>
        public static long BigTime(DateTime utcTime)
        {
            return (long)(utcTime - g_StartTime).TotalSeconds << 32;
        }

        /// <summary>
        /// nValue limited to the range nMin to nMax, both included.
        /// </summary>
        public static int Clamp(int nValue, int nMin, int nMax)
        {
            if (nValue < nMin)
            {
                return nMin;
            }
            if (nValue > nMax)
            {
                return nMax;
            }
            return nValue;
        }
    }
}
