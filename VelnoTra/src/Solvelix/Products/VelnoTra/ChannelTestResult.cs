/*
 * Holds the outcome of testing one demodulator channel: identity fields copied from the tested
 * channel, its bandwidth, and a fixed array of seven test slots that can be written to XML. Slots
 * are filled through the indexer, Passed combines them into one verdict, and Clone builds a new
 * instance from this one and copies each slot across.
 */
using System;
using System.Xml.Serialization;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
  public class ChannelTestResult : DemodChannel, ICloneable
  {
    /// <summary>
    /// Every constructor sizes the results array to this, so the indexer setter only accepts
    /// indexes 0 to 6.
    /// </summary>
    private const int MAX_TESTS = 7;

    #region variables

    // results; an empty slot is written as a nil element, so every test reads back into its own slot
    [XmlElement("SingleChannelTestResult", typeof(Test), IsNullable = true)]
    public Test[] testsResults;
    private Types.Bandwidth bandwidth;
    public Types.Bandwidth Bandwidth
    {
      get
      {
        return bandwidth;
      }
      set
      {
        bandwidth = value;
      }
    }
    #endregion

    #region properties
    public bool Passed
    {
      get
      {
        // A missing array counts as failed, but empty slots are skipped, so a result with no tests
        // stored at all reports passed.
        if (testsResults == null)
          return false;
        foreach (Test test in testsResults)
        {
          if (test == null)
            continue;
          if (test.Passed == false)
          {
            return false;
          }
        }
        return true;
      }
    }
    #endregion

    #region indexer
    [XmlIgnore]
    public Test this[int index]
    {
      get
      {
        if (testsResults == null)
          return null;
        // Reading past the end returns null instead of throwing; a negative index still throws,
        // and the setter below has no such check.
        if (index >= testsResults.Length)
          return null;
        return testsResults[index];
      }
      set
      {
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

    #region construction
    public ChannelTestResult()
    {
      testsResults = new Test[MAX_TESTS];
    }
    public ChannelTestResult(DemodChannel testedChannel)
    {
      testsResults = new Test[MAX_TESTS];
      this.ChannelNumber = testedChannel.ChannelNumber;
      this.Description = testedChannel.Description;
      this.Frequency = testedChannel.Frequency;
      this.ModulationType = testedChannel.ModulationType;
      // The DemodChannel bandwidth has a different type and is cast here, while the
      // CofdmDemodChannel overload assigns its bandwidth directly.
      this.Bandwidth = (Types.Bandwidth)testedChannel.ChannelBandwidth;
    }
    public ChannelTestResult(CofdmDemodChannel testedChannel)
    {
      testsResults = new Test[MAX_TESTS];
      this.ChannelNumber = testedChannel.ChannelNumber;
      this.Description = testedChannel.Description;

      this.Frequency = testedChannel.Frequency;
      this.ModulationType = testedChannel.ModulationType;
      this.Bandwidth = testedChannel.Bandwidth;
    }
    #endregion

    public object Clone()
    {
      // This calls the DemodChannel constructor, which sets bandwidth by a cast, so the bandwidth
      // is copied again below. The loop then puts the same Test objects into the new array, not
      // clones of them.
      ChannelTestResult o = new ChannelTestResult(this);
      o.Bandwidth = this.Bandwidth;
      for (int i = 0; i < o.Length; i++)
        o[i] = this[i];
      return o;
    }

    #region class Test

    public class Test : ICloneable
    {
      private Types.TestType type;

      public Types.TestType Type
      {
        get
        {
          return type;
        }
        set
        {
          type = value;
        }
      }
      private bool passed;

      public bool Passed
      {
        get
        {
          return passed;
        }
        set
        {
          passed = value;
        }
      }
      private double result;

      public double Result
      {
        get
        {
          return result;
        }
        set
        {
          result = value;
        }
      }

      public Test(Types.TestType testType, bool testPassed, double testResult)
      {
        type = testType;
        passed = testPassed;
        result = testResult;
      }

      public Test()
      {

      }

      public object Clone()
      {
        return new Test(type, passed, result);
      }
    }
    #endregion
  }
}
