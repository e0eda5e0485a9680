/*
 * Holds the state of the firmware tuning tool. Parameter pages are kept as XML_DATA per page and
 * mode, and each parameter carries its offset, length, limits and display settings. Alongside them
 * sit the original tuning bytes, template and XML paths, firmware mode counts, version strings and
 * status flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ThirdPartyTools;

namespace CommonExt
{
    public class TuningVariable
    {
        public struct TuningParameter
        {
            public int page_id;
            public int mode_id;
            public string strName;
            public int inOffset;
            public int inLen;
            public List<Int32> alValue;
            public uint inMin;
            public uint inMax;
            public string strClassify;
            public string strGroup;
            public ValueFormat inFormat;
            public ShowType inShowType;
            public string strFontColor;
            public Boolean boShare;
            public Boolean boVisible;
            public string strHint;

            /// <summary>
            /// Copies every argument into its field. Value is stored by reference, so later changes
            /// to that list show up in alValue.
            /// </summary>
            public TuningParameter(string Name, int offset, int Len, List<int> Value,
                uint Min, uint Max, string Classify, string Group, ValueFormat Format,
                ShowType ShowType, string FontColor, bool Share, bool Visible, string Hint, int PageId, int ModeId)
            {
                strName = Name;
                inOffset = offset;
                inLen = Len;
                alValue = Value;
                inMin = Min;
                inMax = Max;

                strClassify = Classify;
                strGroup = Group;

                inFormat = Format;
                inShowType = ShowType;
                boShare = Share;
                boVisible = Visible;

                strFontColor = FontColor;
                strHint = Hint;

                page_id = PageId;
                mode_id = ModeId;
            }
        }

        /// <summary>
        /// The two members share their names with the lsGroup and lsXML lists below.
        /// </summary>
        public enum BufferType { lsGroup, lsXML }
        /// <summary>
        /// XML_DATA is a struct, so copying it copies the page name and IDs but shares the same
        /// lsTuningVar list. To change the scalar fields of an item taken from lsXML or lsGroup,
        /// write the changed copy back into the list.
        /// </summary>
        public struct XML_DATA
        {
            public string strPageName;
            public int inPageID;
            public int inModeID;
            public uint inStartAddr;
            public List<TuningParameter> lsTuningVar;
        }

        public byte[] iTuningDataOriginal = null;
        public List<XML_DATA> lsXML = new List<XML_DATA>();
        public List<XML_DATA> lsGroup = new List<XML_DATA>();
        public List<string> lsXMLGroups = new List<string>();

        public int inDummyDataAddr = 0;
        public int inDummyDataLen = 0;
        public int inDummyData = 0;

        public Boolean bRunningStatus = false;

        public string strFileName = null;
        public string strTPLPathandFileName = "";
        public string strTPLPath = "";
        public string strXmlPath = "";

        public int inFWSupportModes = 0;
        public int inFWEnabledModes = 0;
        public int inFWCurrentModeNumber = 0;

        public string strTuningVersionTPL = "";
        public string strTuningVersionHex = "";
        public Boolean bFWSupportCRC = false;

        // Add for ReadParams.
        public Boolean bReadParams_done = false;
    }
}
