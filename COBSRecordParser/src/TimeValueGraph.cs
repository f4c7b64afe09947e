using System;
using System.Collections.Generic;
using System.Linq;

namespace COBSRecordParser
{
    /// <summary>
    /// One reading: a time with its own invalid flag and a string value with a separate invalid
    /// flag.
    /// </summary>
    class TimeValue
    {
        public double mTime;
        public bool isInvalidTime;

        private String mValue;
        private bool isInvalidValue;

        public TimeValue(double time, String value, bool inpInvalidTime)
        {
            mTime = time;
            mValue = value;
            isInvalidValue = false;

            isInvalidTime = inpInvalidTime;
        }

        public String GetValue()
        {
            return mValue;
        }

        public void SetInvalidValue(bool inputVal)
        {
            isInvalidValue = inputVal;
        }
        public bool IsInvalidValue()
        {
            return isInvalidValue;
        }
    }

    public class TimeValueGraph
    {
        private bool isNumeric;
        Dictionary<int, TimeValue> mTimeValueIdLookup;

        public List<string> mInvalidHexValueVec;
        public Dictionary<string, string> mInvalidTestValueToHex;


        public TimeValueGraph(bool isNumeric)
        {
            this.isNumeric = isNumeric;
            mTimeValueIdLookup = new Dictionary<int, TimeValue>();
        }

        public bool IsNumeric()
        {
            return isNumeric;
        }

        public void AddTimeValue(int recordIdx, double time, bool isInvTime, string value, bool invalid = false)
        {
            TimeValue tv = new TimeValue(time, value, isInvTime);
            tv.SetInvalidValue(invalid);

            // Dictionary.Add throws on a repeated record index, so each record position can hold
            // only one point.
            mTimeValueIdLookup.Add(recordIdx, tv);
        }

        public int GetNumTimeValue()
        {
            return mTimeValueIdLookup.Count;
        }

        public bool HasTimeValueAtIdx(int idx)
        {
            return mTimeValueIdLookup.Keys.Contains(idx);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an index with no point; check HasTimeValueAtIdx first.
        /// </summary>
        public Tuple<double, bool> GetTimeAtIdx(int idx)
        {
            return new Tuple<double, bool>(mTimeValueIdLookup[idx].mTime, mTimeValueIdLookup[idx].isInvalidTime);
        }

        public string GetValueAtIdx(int idx)
        {
            return mTimeValueIdLookup[idx].GetValue();
        }

        public bool IsInvalidValueAtIdx(int idx)
        {
            return mTimeValueIdLookup[idx].IsInvalidValue();
        }

        public double GetLastTimeValue()
        {
            // An empty graph reports 0.0 rather than throwing from Max on an empty key set.
            if (mTimeValueIdLookup.Count == 0)
                return 0.0;

            // The latest time is taken from the highest record index, not the largest time value,
            // so it assumes times rise with record position.
            return mTimeValueIdLookup[mTimeValueIdLookup.Keys.Max()].mTime;
        }
    }
}
