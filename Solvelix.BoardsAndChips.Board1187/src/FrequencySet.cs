/*
 * Reads one frequency's calibration record from a binary calibration stream and turns a pair of
 * AGC readings into an RF level. The constructor reads the record through LoadData. For older
 * records LoadData hands off to the FrequencySet_v1 loader and then fills the down tables from the
 * rising ones; for current records it reads the layout directly. GetRfLevel picks the RF or IF
 * table set and finds the curve-fit segment covering the reading. It then extrapolates, blends
 * neighbouring segments or evaluates one segment, and adds the attenuator offset last. With move 0
 * it averages the results for move -1 and move 1.
 */
using System;
using System.IO;
using Solvelix.BoardsAndChips.RFXCalData.AGC;
using Solvelix.BoardsAndChips.RFXCalData.Attenuator;
using Solvelix.Utils;

namespace Solvelix.BoardsAndChips
{
    internal class FrequencySet : FrequencySet_v2
    {

        /// <summary>
        /// Falling (down) counterparts of the rising m_ifPoints and m_rfPoints tables; GetRfLevel
        /// uses them when move is 1.
        /// </summary>
        protected CurveFitPoint[] m_ifPointsDown;
        protected CurveFitPoint[] m_rfPointsDown;

        /// <summary>
        /// The reader must be positioned at the start of this record, and version decides which
        /// layout is read.
        /// </summary>
        public FrequencySet(BinaryReader br, CalibrationVersionInfo version)
        {
           LoadData(br, version);
        }

        #region Properties 
        public  CurveFitPoint[] IfPointsDown
        {
            get { return m_ifPointsDown; }
            
        }
        public  CurveFitPoint[] RfPointsDown
        {
            get { return m_rfPointsDown; }
        }

        #endregion

        /// <summary>
        /// Gives older records down tables equal in length and content to the rising tables, so
        /// move 1 and move -1 give the same lookups.
        /// </summary>
        private bool UpdateFromV2()
        {
            m_ifPointsDown = new CurveFitPoint[m_ifPoints.Length];
            m_rfPointsDown = new CurveFitPoint[m_rfPoints.Length];
            Array.Copy(m_ifPoints, m_ifPointsDown, m_ifPoints.Length);
            Array.Copy(m_rfPoints, m_rfPointsDown, m_rfPoints.Length);
            return true;
        }

        public double  GetRfLevel(Int16 ifAgc, Int16 rfAgc, bool isAttenuated)
        {
            return GetRfLevel(ifAgc, rfAgc, isAttenuated, 0);
        }

        /// <summary>
        /// move picks the table direction: 1 for the down tables, any other nonzero value for the
        /// rising ones, and 0 for the average of both.
        /// </summary>
        public double GetRfLevel(Int16 ifAgc, Int16 rfAgc, bool isAttenuated, int move)
        {
            double level = 0.0;
            CurveFitPoint[] point = null;
            Int16 value = 0;
            bool overlap1 = false, overlap2 = false;
            bool weightAgain = false;
            bool lower = false;


            // Each recursive call adds the attenuator offset itself, so the average carries it
            // once.
            if (move == 0)
            {
                //get averge value
                double down = GetRfLevel(ifAgc, rfAgc, isAttenuated, -1);
                double up = GetRfLevel(ifAgc, rfAgc, isAttenuated, 1);
                return (down + up) / 2;
            }
            //need to check up too much range for rf table firsst.
            //changed to the second value + rangeTolerance instead of assumed 10 from experimental 
            if (rfAgc > m_rfPoints[m_rfPoints.Length - 1].UpperBound + m_rfPoints[m_rfPoints.Length - 1].RangeTolerance && m_ifPoints !=null)
            {
                // Only move 1 uses the down tables, when present; -1 or any other nonzero value
                // uses the rising ones.
                if (move == 1 && m_ifPointsDown != null)
                {
                    point = m_ifPointsDown;
                }
                else
                {
                    point = m_ifPoints;
                }
                value = ifAgc;
            }
            else
            {
                // Within the RF range, move 1 takes the RF down table and any other move the
                // rising RF table.
                if (move == 1)
                {
                    point = m_rfPointsDown;
                }
                else
                {
                    point = m_rfPoints;
                }
                value = rfAgc;
            }

            //check low
            if (value < point[0].LowerBound && Math.Abs(point[0].LowerBound - value) > point[0].RangeTolerance)
            {
                // Linear extrapolation below the first segment, through its levels at both bounds.
                // With bounds 100 and 200, levels -50 and -30, and a value of 80, the slope is 0.2
                // and the level is -50 + 0.2 * -20 = -54.
                double low = point[0].CalculateLevel(point[0].LowerBound);
                double high = point[0].CalculateLevel(point[0].UpperBound);
                level =  low + ((high - low) / (point[0].UpperBound - point[0].LowerBound) * (value - point[0].LowerBound));
            }
            else if (value > point[point.Length - 1].UpperBound && Math.Abs(value - point[point.Length - 1].UpperBound) > point[point.Length - 1].RangeTolerance)
            {
                //use extrapolation
                int last = point.Length - 1;
                // The same extrapolation, using the last segment for values more than its
                // tolerance above its upper bound.
                double low = point[last].CalculateLevel(point[last].LowerBound);
                double high = point[last].CalculateLevel(point[last].UpperBound);
                level =  low + ((high - low) / (point[last].UpperBound - point[last].LowerBound) * (value - point[last].LowerBound));
            }
            else
            {
                // Scans for the first segment whose bounds contain the value, including values up
                // to the tolerance outside the outer bounds.
                int i = 0;
                //find table
                while (value < point[i].LowerBound || value > point[i].UpperBound)
                {
                    i++;
                    //for last one
                    if (i == point.Length)
                    {
                        // No segment holds the value, so it uses segment 0 when below the first
                        // lower bound and otherwise the last segment.
                        if (value < point[0].LowerBound)
                        {
                            i = 0;
                            break;
                        }
                        i--;
                        break;
                    }


                }
                // When the next segment also covers the value, the segment with the nearer edge
                // wins. For [100,200] and [180,300], a value of 185 gives distances 15 and 5, so i
                // moves to the next segment.
                if (i < point.Length - 1 && value >= point[i + 1].LowerBound && value <= point[i + 1].UpperBound)
                {
                    overlap1 = true;
                    int up1 = Math.Abs(value - point[i].UpperBound);
                    int up2 = Math.Abs(value - point[i + 1].LowerBound);
                    // Equal distances, as at 190 in that example, mark a tie, and both segments
                    // are averaged below.
                    if (up2 < up1)
                    {
                        i++;
                    }
                    else if (up1 == up2)
                    {
                        overlap2 = true;
                    }
                }
                if (!overlap1 && !overlap2)
                {
                    int range = Math.Abs(point[i].UpperBound - point[i].LowerBound);
                    //less then 20 or 5 persent
                    int zone = Math.Min(20, (int)(range * 0.05));
                    // For a range of 100 the zone is 5; for any range of 400 or more it is capped
                    // at 20.
                    int low = Math.Abs(point[i].LowerBound - value);
                    int high = Math.Abs(point[i].UpperBound - value);
                    // Near the lower edge, the value is blended with the previous segment; lower
                    // records that segment i+1 is the original one.
                    if (zone > low)
                    {
                        if (i > 0)
                        {
                            weightAgain = true;
                            i--;
                            //used the value from closer table
                            lower = true;
                        }
                    }
                    else if (zone > high)
                    {
                        // Near the upper edge, blending with the next segment happens only when i
                        // is below point.Length - 2.
                        if (i < point.Length - 2)
                        {
                            weightAgain = true;
                        }
                    }
                    else
                    {
                        weightAgain = false;
                    }


                }

                if (overlap2 || weightAgain)
                {

                    // Evaluates both adjacent segments at the value; when not a tie and they
                    // differ by more than 1, only the originally found segment's level is kept.
                    double first = point[i].CalculateLevel(value);
                    double second = point[i + 1].CalculateLevel(value);
                    if (!overlap2 && Math.Abs(first - second) > 1)
                    {
                        //far away can't trust the average
                        if (lower)
                        {
                            level = second;
                        }
                        else
                        {
                            level = first;
                        }
                    }
                    else
                    {
                        // For a tie or close results, such as -40.2 and -40.8, the mean -40.5 is
                        // used.
                        level = (first + second) / 2;
                    }
                }
                else
                {
                    level = point[i].CalculateLevel(value);
                }
            }

            // m_attenOffset is read from the record and added after every branch when attenuated.
            if (isAttenuated)
            {
                level += m_attenOffset;
            }
            return level;
        }


        /// <summary>
        /// Record layout: size, frequency, attenuator offset as a float, then a count followed by
        /// that many points for each of the IF, IF down, RF and RF down tables.
        /// </summary>
        private bool LoadData(BinaryReader br, CalibrationVersionInfo version)
        {
            // Records older than FS_VERSION are read by the FrequencySet_v1 loader, and the down
            // tables are then built by UpdateFromV2.
            if (version.FrequencySetVersion < FS_VERSION)
            {
                return ((FrequencySet_v1)this).LoadData(br, version) && UpdateFromV2();
            }
            m_sizeInBytes = br.ReadInt32();
            m_frequency = br.ReadInt32();
            m_attenOffset = Convert.ToDouble(br.ReadSingle());
            int size = br.ReadInt32();
            if (size > 0)
            {
                m_ifPoints = new CurveFitPoint[size];
                for (int i = 0; i < size; i++)
                {
                    m_ifPoints[i] = new CurveFitPoint(br, version);
                    // When a segment starts where the previous one ends, its lower bound is raised
                    // by one so the two do not share that endpoint.
                    if (i > 0 && m_ifPoints[i].LowerBound == m_ifPoints[i - 1].UpperBound)
                    {
                        m_ifPoints[i].LowerBound++;
                    }
                }
            }

            size = br.ReadInt32();
            if (size > 0)
            {
                m_ifPointsDown = new CurveFitPoint[size];
                for (int i = 0; i < size; i++)
                {
                    m_ifPointsDown[i] = new CurveFitPoint(br, version);
                    if (i > 0 && m_ifPointsDown[i].LowerBound == m_ifPointsDown[i - 1].UpperBound)
                    {
                        m_ifPointsDown[i].LowerBound++;
                    }
                }
            }


            // The RF table is always allocated, even with a count of zero, because GetRfLevel
            // indexes its last entry.
            size = br.ReadInt32();

            m_rfPoints = new CurveFitPoint[size];
            for (int i = 0; i < size; i++)
            {
                m_rfPoints[i] = new CurveFitPoint(br, version);
                if (i > 0 && m_rfPoints[i].LowerBound == m_rfPoints[i - 1].UpperBound)
                {
                    m_rfPoints[i].LowerBound++;
                }
            }

            size = br.ReadInt32();
            // A count below 1 for the RF down table, with a non-empty RF table, fills the down
            // table from the rising RF table.
            if (size < 1 && m_rfPoints.Length > 0)//workaround the error on BinaryWriter, If you use RetroCalibrator keep the value positive
            {
                m_rfPointsDown = new CurveFitPoint[m_rfPoints.Length];
                Array.Copy(m_rfPoints, m_rfPointsDown, m_rfPoints.Length);
            }
            else if (size > 0)
            {
                m_rfPointsDown = new CurveFitPoint[size];
                for (int i = 0; i < size; i++)
                {
                    m_rfPointsDown[i] = new CurveFitPoint(br, version);
                    if (i > 0 && m_rfPointsDown[i].LowerBound == m_rfPointsDown[i - 1].UpperBound)
                    {
                        m_rfPointsDown[i].LowerBound++;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Records whose FrequencySetVersion is below this value are treated as the older layout.
        /// </summary>
        private const byte FS_VERSION = 3; //current version of frequency set


   

    }
}
