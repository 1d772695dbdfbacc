using System;

namespace TELRELIN
{
    /// <summary>
    /// Seeded random number generator of the battle code. A battle is replayed from the seed the
    /// server sends, so the same seed must give the same numbers on every run and platform: the
    /// generator is a fixed xorshift64* over integer arithmetic only, not System.Random.
    /// </summary>
    public class Random
    {
        /// <summary>
        /// Never zero, because xorshift stays at zero forever once it gets there.
        /// </summary>
        private ulong m_qState;

        public Random(int seed)
        {
            // The seed goes through one SplitMix64 step so that nearby seeds start far apart.
            ulong z = (ulong)(uint)seed + 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z = z ^ (z >> 31);
            m_qState = (z != 0) ? z : 0x9E3779B97F4A7C15UL;
        }

        /// <summary>
        /// A copy that continues from the same point; drawing from the copy leaves the original
        /// where it was.
        /// </summary>
        public Random(Random other)
        {
            m_qState = other.m_qState;
        }

        /// <summary>
        /// The next 32 random bits.
        /// </summary>
        public uint NextUInt()
        {
            m_qState ^= m_qState >> 12;
            m_qState ^= m_qState << 25;
            m_qState ^= m_qState >> 27;
            return (uint)((m_qState * 0x2545F4914F6CDD1DUL) >> 32);
        }

        /// <summary>
        /// A number from 0 up to but not including int.MaxValue.
        /// </summary>
        public int Next()
        {
            return Next(0, int.MaxValue);
        }

        /// <summary>
        /// A number from 0 up to but not including max; 0 when max is 0 or less.
        /// </summary>
        public int Next(int max)
        {
            return Next(0, max);
        }

        /// <summary>
        /// A number from min up to but not including max; min when max is not above min. The
        /// 32 random bits are scaled onto the range by multiplying, e.g. for the range 95..105 the
        /// result is 95 + (bits * 10 >> 32).
        /// </summary>
        public int Next(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            ulong range = (ulong)((long)max - (long)min);
            return (int)((long)min + (long)(((ulong)NextUInt() * range) >> 32));
        }

        /// <summary>
        /// A number from 0 up to but not including 1, with 24 bits of precision.
        /// </summary>
        public float NextFloat()
        {
            return (NextUInt() >> 8) / 16777216.0f;
        }
    }
}
