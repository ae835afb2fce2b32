/*
 * Holds the polling configuration as public fields grouped into input, output, filter and limit
 * structs, with no logic beyond bSingle defaulting to true.
 */
using System;

namespace PollingConfig
{
    public class Settings
    {
        public string Version;
        public string TimeStamp;
        public string ModelFile;
        public string SetMscpath;
        public int Fileindex;
        /// <summary>
        /// All other fields start as null, zero or false until assigned.
        /// </summary>
        public bool bSingle = true;
        public InputStruct Input;
        public OutputStruct Output;
        public LimitStruct Limit;
        /// <summary>
        /// Input, Output and Limit are structs, so reading one into a local copies it, and changes
        /// to the copy do not reach this object.
        /// </summary>
        public struct InputStruct
        {
            public string PredictionType;
            public string Format;
            public string Directory;
            public string MoveToDir;
            public uint PollingInterval;
            public string Type;
            public string XUnit;
            public string FirstX;
            public string LastX;
            public string Points;
        }
        public struct OutputStruct
        {
            public string Format;
            public string Directory;
            public string FilePrefix;
            public string NumOfPCs;
            public bool bMultipleModel;
            public uint ResultLevel;
            /// <summary>
            /// Nested struct, so copying Output also copies its four filter strings.
            /// </summary>
            public FilterStruct Filters;
            public uint Ndecimalplaces;
            public bool bExponential;
            public int iLimitIndex;
            public string PcsPlot;
        }
        public struct FilterStruct
        {
            public string XVar;
            public string YVar;
            public string Samp;
            public string Comp;
        }
        public struct LimitStruct
        {
            public string LowerLimit;
            public string UpperLimit;
        }
    }
}
