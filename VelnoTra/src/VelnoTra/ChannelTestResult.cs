/*
 * Records the outcome of up to seven tests run on one channel by extending Channel with an array
 * of Test slots and a separate test bandwidth. A result built from a tested Channel copies its
 * number, description, frequency, modulation and bandwidth, and leaves every slot empty. Callers
 * fill the slots through the indexer, and Passed reduces them to one verdict.
 */
using System;
using System.Xml.Serialization;
using VelnoTra.Settings;

namespace VelnoTra
{
    public class ChannelTestResult : Channel, ICloneable
    {

        public class Test : ICloneable
        {
            public Settings.Types.TestType Type { get; set; }
            public bool Passed { get; set; }
            public double Result { get; set; }

            public Test(Settings.Types.TestType testType, bool testPassed, double testResult)
            {
                this.Type = testType;
                this.Passed = testPassed;
                this.Result = testResult;
            }
            public Test() { } // default

            #region ICloneable Members

            public object Clone()
            {
                return new Test(this.Type, this.Passed, this.Result);
            }

            #endregion
        }

        private const int MAX_TESTS = 7;

        /// <summary>
        /// Each slot is serialized as its own SingleChannelTestResult element directly under the
        /// result, with no wrapping array element.
        /// </summary>
        [XmlElement("SingleChannelTestResult", typeof(Test))]
        public Test[] testsResults;

        public Settings.Types.Bandwidth Bandwidth { get; set; }

        /// <summary>
        /// False only when the array is null or a non-null slot failed; empty slots are skipped, so
        /// a new result with seven null slots counts as passed.
        /// </summary>
        public bool Passed
        {
            get
            {
                if (testsResults == null)
                    return false;

                foreach (Test t in testsResults)
                {
                    if (t != null && t.Passed == false)
                        return false;
                }
                return true;
            }
        }

        #region index operator and property
        [XmlIgnore]
        public Test this[int index]
        {
            // An index past the end returns null instead of throwing, but a negative index still
            // throws.
            get
            {
                if (testsResults == null || index >= testsResults.Length)
                    return null;
                return testsResults[index];
            }
            set
            {
                // Unlike the getter, this is unchecked, so an index of 7 or more throws.
                testsResults[index] = value;
            }
        }

        public int Length
        {
            get
            {
                if (testsResults == null)
                    return 0;
                return testsResults.Length;
            }
        }
        #endregion

        #region constructors
        public ChannelTestResult()
        {
            testsResults = new Test[MAX_TESTS];
        }

        public ChannelTestResult(Channel testedChannel)
        {
            testsResults = new Test[MAX_TESTS];
            this.ChannelNumber = testedChannel.ChannelNumber;
            this.Description = testedChannel.Description;
            this.Frequency = testedChannel.Frequency;
            this.ModulationType = testedChannel.ModulationType;
            // Bandwidth starts out equal to the channel bandwidth.
            this.Bandwidth = testedChannel.ChannelBandwidth;
            this.ChannelBandwidth = testedChannel.ChannelBandwidth;
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            ChannelTestResult clonedChannelTestResult = new ChannelTestResult(this);

            /* Override Channel bandwidth and use the Channel Test bandwidth instead. */
            clonedChannelTestResult.Bandwidth = this.Bandwidth;

            // The loop covers the copy's seven slots, and each one receives the same Test
            // reference as this instance.
            for (int i = 0;i < clonedChannelTestResult.Length;++i)
                clonedChannelTestResult[i] = this[i];
            return clonedChannelTestResult;
        }

        #endregion
    }
}
