/*
 * Exposes version numbers and a large set of debug switches, result values, strings and delay
 * values as static properties of the partial Configure class. Each property is backed by one
 * stored entry named by a DEF_REGNAME_ key. Int32 and string getters read the entry, and when the
 * read reports nothing usable they write a default and return it, so the first read creates the
 * entry. UInt32 getters hand the key and a default to getRegistry and add no write or log of their
 * own. Every setter passes its value straight to the matching set method without checks, so the
 * next get sees it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvdeLio
{
    public partial class Configure
    {
        #region Version

        /// <summary>
        /// Updater version number. When nothing usable is stored, reading this property writes 1,
        /// so callers get 1 instead of the failure value.
        /// </summary>
        public static int DEF_UPDATER_VERSION
        {
            get
            {
                // Only DEF_GETINTVALUE_FAIL counts as "no usable value"; any other number,
                // including 0 or a negative one, is returned unchanged.
                int iRetVal = getInt32Value(DEF_REGNAME_UPDATER_VERSION);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    // The write comes before iRetVal is changed. If setInt32Value throws, iRetVal
                    // still holds DEF_GETINTVALUE_FAIL and that value is returned instead of 1, so
                    // callers must cope with it.
                    try
                    {
                        setInt32Value(DEF_REGNAME_UPDATER_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        // Only the message is logged, as a warning. The exception is swallowed, so
                        // a failed seed never escapes the getter.
                        ReaderLog.Warn(e.Message);
                    }
                }
                // Example with an empty store: getInt32Value returns DEF_GETINTVALUE_FAIL, 1 is
                // written and 1 is returned. The next read finds 1 and skips the write.
                return iRetVal;
            }
            // No range check is made. Storing DEF_GETINTVALUE_FAIL here makes the next get treat
            // the entry as missing and overwrite it with 1.
            set
            {
                setInt32Value(DEF_REGNAME_UPDATER_VERSION, value);
            }
        }

        /// <summary>
        /// Model version. It uses the same seed-to-1 read as the updater version, under
        /// DEF_REGNAME_MODEL_VERSION.
        /// </summary>
        public static int DEF_MODEL_VERSION
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_MODEL_VERSION);
                // As above, the failure value alone triggers the seeding write. A stored 0 is
                // returned as 0 and is not replaced.
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_MODEL_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        // A failed seed leaves the failure value as the result, as in the updater
                        // version.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_MODEL_VERSION, value);
            }
        }

        /// <summary>
        /// Card reader version. It is read and seeded to 1 in the same way, under its own key.
        /// </summary>
        public static int DEF_CARDREADER_VERSION
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_CARDREADER_VERSION);
                // The entry is written back only on the failure value, so a read of an existing
                // entry has no side effect.
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_CARDREADER_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_CARDREADER_VERSION, value);
            }
        }

        /// <summary>
        /// Monitor version. It uses the same read-or-seed-1 logic, so a never-written entry reads
        /// as 1 after the first successful get.
        /// </summary>
        public static int DEF_MONITOR_VERSION
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_MONITOR_VERSION);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_MONITOR_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_MONITOR_VERSION, value);
            }
        }

        /// <summary>
        /// Library version under DEF_REGNAME_FA_LIB_VERSION. It uses the same read-or-seed-1 logic.
        /// </summary>
        public static int DEF_FA_LIB_VERSION
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_FA_LIB_VERSION);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_FA_LIB_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_FA_LIB_VERSION, value);
            }
        }

        /// <summary>
        /// Audio files version. It uses the same read-or-seed-1 logic under
        /// DEF_REGNAME_AUDIO_FILES_VERSION.
        /// </summary>
        public static int DEF_AUDIO_FILES_VERSION
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_AUDIO_FILES_VERSION);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_AUDIO_FILES_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_AUDIO_FILES_VERSION, value);
            }
        }

        /// <summary>
        /// Driver package version, the last of the seed-to-1 version properties.
        /// </summary>
        public static int DEF_DRIVER_PACKAGE_VERSION
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_DRIVER_PACKAGE_VERSION);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_DRIVER_PACKAGE_VERSION, 1);
                        iRetVal = 1;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            // Like the other version setters, this writes any int, including values lower than the
            // one stored.
            set
            {
                setInt32Value(DEF_REGNAME_DRIVER_PACKAGE_VERSION, value);
            }
        }
        #endregion

        #region Debug/Registry values

        /// <summary>
        /// Debug mode switch. It follows the Int32 read-or-seed pattern, but the seeded default is
        /// 0 rather than 1, so a never-set entry and a cleared one read the same.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_MODE
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODE);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        // Writing 0 on first read means the entry exists afterward and can be
                        // changed through the setter or the store.
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODE, 0);
                        iRetVal = 0;
                    }
                    catch (Exception e)
                    {
                        // On a failed seed the caller gets DEF_GETINTVALUE_FAIL, not 0, so a test
                        // for "mode == 0" would not match.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODE, value);
            }
        }

        /// <summary>
        /// Combined test value. Unlike most UInt32 properties here, its default passed to
        /// getRegistry is _DEF_ONSHI_AUTH_DEBUG_COMBINED_TEST rather than 0u.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_COMBINED_TEST
        {
            get
            {
                // The getter holds no try/catch or log call of its own; how a missing entry is
                // handled rests entirely with getRegistry.
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_COMBINED_TEST,
                    _DEF_ONSHI_AUTH_DEBUG_COMBINED_TEST);
            }
            set
            {
                // The value is a UInt32, so anything from 0 to 4294967295 is accepted and written
                // as is.
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_COMBINED_TEST, value);
            }
        }

        /// <summary>
        /// Result value under the INITIALIZEASYNC key. The default handed to getRegistry is 0u.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_INITIALIZEASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_INITIALIZEASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_INITIALIZEASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the FINALIZEASYNC key, with the same 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_FINALIZEASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_FINALIZEASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_FINALIZEASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the GETACCURACYFILE key. It pairs with the list and delay properties
        /// that share that key prefix.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETACCURACYFILE_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_RESULT, value);
            }
        }

        /// <summary>
        /// List-valued entry read through getStringsValue. Unlike the scalar properties, it is
        /// seeded when the read returns no elements.
        /// </summary>
        public static List<string> ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA
        {
            get
            {

                List<string> iRetVal = getStringsValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA);
                // The test is on element count, so a list holding a single empty string counts as
                // stored and is returned unchanged.
                if (iRetVal.Count() == 0)
                {
                    try
                    {
                        // The default list is written and then returned, so the store and the
                        // returned value agree after the first read.
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA,
                            _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA);
                        iRetVal = _DEF_ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA;
                    }
                    catch (Exception e)
                    {
                        // If the write throws, iRetVal is still the empty list that was read, and
                        // that empty list is returned.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                // Whatever list is assigned is written directly. Assigning an empty list makes the
                // next get replace it with the default.
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_ACCURDATA, value);
            }
        }

        /// <summary>
        /// Result value under the CHECKCARD key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_CHECKCARD_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKCARD_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKCARD_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the GETREMAININGPININPUTS key. It is kept separate from the count
        /// stored just below.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_RESULT, value);
            }
        }

        /// <summary>
        /// Count value under the GETREMAININGPININPUTS key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_REMAINNUMBER
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_REMAINNUMBER,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETREMAININGPININPUTS_REMAINNUMBER, value);
            }
        }

        /// <summary>
        /// Result value under the NOPINAUTHASYNC key. Its string and delay counterparts follow the
        /// same key prefix.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// String entry under the NOPINAUTHASYNC key. It is seeded with the literal "InsuranceId"
        /// when the read returns null.
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID
        {
            get
            {

                string iRetVal = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID);
                // Only null triggers seeding. An empty string counts as a stored value and is
                // returned as "".
                if (iRetVal == null)
                {
                    try
                    {
                        // The same literal is written and assigned, so the returned value matches
                        // what was stored.
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID, "InsuranceId");
                        iRetVal = "InsuranceId";
                    }
                    catch (Exception e)
                    {
                        // When the write throws, null is returned, because iRetVal is still the
                        // null that was read.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_INSURANCEID, value);
            }
        }

        /// <summary>
        /// Flag under the AUTHASYNC_NULL_FLG key, read as a UInt32 with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_AUTHASYNC_NULL_FLG, value);
            }
        }
        /// <summary>
        /// Result value under the GETINSUREDPERSONNAME key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_RESULT, value);
            }
        }

        /// <summary>
        /// String under the GETINSUREDPERSONNAME key. It is seeded from
        /// _DEF_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME rather than a literal.
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME
        {
            get
            {

                string iRetVal = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME);
                // As with the other string properties, only null triggers seeding, and a failed
                // write returns null.
                if (iRetVal == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME,
                            _DEF_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME);
                        iRetVal = _DEF_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NAME, value);
            }
        }

        /// <summary>
        /// UInt32 flag under the GETINSUREDPERSONNAME_NULL key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETINSUREDPERSONNAME_NULL, value);
            }
        }


        /// <summary>
        /// Result value under the GETSPECIFICDISEASESCERTIFICATEINFOEXISTS key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_RESULT, value);
            }
        }
        /// <summary>
        /// A second value under the same key prefix, stored as a UInt32 with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETSPECIFICDISEASESCERTIFICATEINFOEXISTS_SPECIFICDISEASESCERTIFICATEINFO, value);
            }
        }

        /// <summary>
        /// Result value under the PINAUTHASYNC key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_PINAUTHASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// String under the PINAUTHASYNC key. On first read it is seeded with "InsuranceId", the
        /// same literal the NOPINAUTHASYNC string uses.
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID
        {
            get
            {

                // The entry is separate from the other InsuranceId keys, so changing one leaves
                // the others unchanged.
                string iRetVal = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID);
                if (iRetVal == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID, "InsuranceId");
                        iRetVal = "InsuranceId";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_INSURANCEID, value);
            }
        }

        /// <summary>
        /// Result value under the PINAUTHASYNCSP key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_RESULT, value);
            }
        }

        /// <summary>
        /// String under the PINAUTHASYNCSP key. It seeds "InsuranceId" on a null read and returns
        /// null if that write throws.
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID
        {
            get
            {

                string iRetVal = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID);
                if (iRetVal == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID, "InsuranceId");
                        iRetVal = "InsuranceId";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_INSURANCEID, value);
            }
        }

        /// <summary>
        /// Result value under the BIOAUTHASYNCSP key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_RESULT, value);
            }
        }

        /// <summary>
        /// String under the BIOAUTHASYNCSP key. It uses the same null-triggered "InsuranceId"
        /// seeding.
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID
        {
            get
            {

                string iRetVal = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID);
                if (iRetVal == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID, "InsuranceId");
                        iRetVal = "InsuranceId";
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_INSURANCEID, value);
            }
        }
        /// <summary>
        /// Result value under the NOPINDELEGATEASYNC key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the RECORDINSURANCEASYNC key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the ENDCHECK key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_ENDCHECK_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_ENDCHECK_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_ENDCHECK_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the NOPINAUTHFIRSTLINKASYNC key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the PINAUTHFIRSTLINKASYNC key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_PINAUTHFIRSTLINKASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHFIRSTLINKASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHFIRSTLINKASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the MODEINQUIRY key. It is stored apart from the mode value that
        /// follows.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_MODEINQUIRY_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODEINQUIRY_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODEINQUIRY_RESULT, value);
            }
        }

        /// <summary>
        /// Mode value under the MODEINQUIRY key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_MODEINQUIRY_MODE
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODEINQUIRY_MODE,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODEINQUIRY_MODE, value);
            }
        }

        /// <summary>
        /// Result value under the CHECKCARDEJECT key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_CHECKCARDEJECT_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKCARDEJECT_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKCARDEJECT_RESULT, value);
            }
        }

        /// <summary>
        /// Result value under the CHECKSPEJECT key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_CHECKSPEJECT_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKSPEJECT_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_CHECKSPEJECT_RESULT, value);
            }
        }

        /// <summary>
        /// Int32 result under the F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR key. Unlike the UInt32
        /// results, it goes through the read-or-seed path and seeds 0.
        /// </summary>
        public static int F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_RESULT
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_RESULT);
                // A stored 0 is returned directly. Only DEF_GETINTVALUE_FAIL leads to the write
                // below.
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_RESULT,
                            0);
                        iRetVal = 0;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_RESULT, value);
            }
        }

        /// <summary>
        /// String under the same GETPORTRAITR key, seeded from
        /// _DEF_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT when the read returns null.
        /// </summary>
        public static string F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT
        {
            get
            {
                string iRetVal = getStringValue(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT);
                if (iRetVal == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT,
                            _DEF_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT);
                        iRetVal = _DEF_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT;
                    }
                    catch (Exception e)
                    {
                        // This catch logs at Info level, unlike the Warn used by the version and
                        // most debug properties. A failed seed still returns null.
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PPORTRAIT, value);
            }
        }

        /// <summary>
        /// Size value under the GETPORTRAITR key. Its getRegistry default is
        /// _DEF_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE instead of 0u.
        /// </summary>
        public static UInt32 F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE
        {
            get
            {
                return getRegistry(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE,
                    _DEF_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_PDWPORTRAITSIZE, value);
            }
        }

        /// <summary>
        /// Result value under the GETDISPCONTROLINFOASYNC key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_RESULT
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_RESULT,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_RESULT, value);
            }
        }

        /// <summary>
        /// String under the GETDISPCONTROLINFOASYNC key, seeded from
        /// _DEF_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO on a null read.
        /// </summary>
        public static string ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO
        {
            get
            {
                string iRetVal = getStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO);
                if (iRetVal == null)
                {
                    try
                    {
                        setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO,
                            _DEF_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO);
                        iRetVal = _DEF_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO;
                    }
                    catch (Exception e)
                    {
                        // A failed write is logged as a warning, and null is returned, since
                        // iRetVal still holds the read result.
                        ReaderLog.Warn(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setStringValue(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_INFO, value);
            }
        }

        /// <summary>
        /// UInt32 flag under the GETDISPCONTROLINFOASYNC_NULL key, with a 0u default.
        /// </summary>
        public static UInt32 ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_NULL
        {
            get
            {
                return getRegistry(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_NULL,
                    0u);
            }
            set
            {
                setUInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_NULL, value);
            }
        }

        /// <summary>
        /// Delay value under the INITIALIZEASYNC key. It uses the Int32 read-or-seed path with 1000
        /// as the default.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_INITIALIZEASYNC_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_INITIALIZEASYNC_DELAYTIME);
                // Example: a stored 2500 is returned as 2500. A missing entry makes getInt32Value
                // return the failure value, so 1000 is written and returned.
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_INITIALIZEASYNC_DELAYTIME, 1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        // Delay properties log a failed seed at Info level. The getter then
                        // returns DEF_GETINTVALUE_FAIL rather than 1000.
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                // Any int is written, including 0 or negatives; nothing here clamps the delay.
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_INITIALIZEASYNC_DELAYTIME, value);
            }
        }

        /// <summary>
        /// Delay under the GETACCURACYFILE key. It seeds 1000 when the read yields the failure
        /// value.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_GETACCURACYFILE_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETACCURACYFILE_DELAYTIME, value);
            }
        }

        /// <summary>
        /// Delay under the GETDISPCONTROLINFOASYNC key, with the same 1000 seed and Info-level log.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_GETDISPCONTROLINFOASYNC_DELAYTIME, value);
            }
        }
        /// <summary>
        /// Delay under the NOPINAUTHASYNC key, seeded to 1000 on first read.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }

                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHASYNC_DELAYTIME, value);
            }
        }
        /// <summary>
        /// Delay under the PINAUTHASYNCSP key, seeded to 1000 on first read.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNCSP_DELAYTIME, value);
            }
        }

        /// <summary>
        /// Delay under the BIOAUTHASYNCSP key, seeded to 1000 on first read.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_BIOAUTHASYNCSP_DELAYTIME, value);
            }
        }

        /// <summary>
        /// Delay under the NOPINAUTHFIRSTLINKASYNC key, seeded to 1000 on first read.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINAUTHFIRSTLINKASYNC_DELAYTIME, value);
            }
        }

        /// <summary>
        /// Delay under the PINAUTHASYNC key. Like the other delays, writing DEF_GETINTVALUE_FAIL
        /// through the setter makes the next get reset it to 1000.
        /// </summary>
        public static int ONSHI_AUTH_DEBUG_PINAUTHASYNC_DELAYTIME
        {
            get
            {
                int iRetVal = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_DELAYTIME);
                if (iRetVal == DEF_GETINTVALUE_FAIL)
                {
                    try
                    {
                        setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_DELAYTIME,
                            1000);
                        iRetVal = 1000;
                    }
                    catch (Exception e)
                    {
                        ReaderLog.Info(e.Message);
                    }
                }
                return iRetVal;
            }
            set
            {
                setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_PINAUTHASYNC_DELAYTIME, value);
            }
        }


        #endregion

    }
}
