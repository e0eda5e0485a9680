/*
 * Exposes a set of string settings on the partial Configure class as static read/write properties.
 * Each property is paired with one DEF_REGNAME_ key and one underscore-prefixed default field.
 * Every getter reads its key through getStringValue; when that yields null, it tries to write the
 * default back with setStringValue and returns the default, so the first read of an absent key
 * also seeds the store. If that write throws, the getter logs the message through ReaderLog.Info
 * and returns null instead. Setters write straight through with setStringValue, and the properties
 * share no state besides that store and the log.
 */
using System;

namespace EvdeLio
{
  public partial class Configure
  {
    /// <summary>
    /// Read/write setting under DEF_REGNAME_FACEAUTHNG3_GUIDANCE with fallback
    /// _DEF_FACEAUTHNG3_GUIDANCE; every later property in this file repeats this exact
    /// get/seed/log/set shape with its own key and default.
    /// </summary>
    public static string DEF_FACEAUTHNG3_GUIDANCE
    {
      get
      {
        // Only null counts as missing: a stored empty string is not null, so it is returned as-is
        // and the default is neither returned nor written.
        string val = getStringValue(DEF_REGNAME_FACEAUTHNG3_GUIDANCE);
        // Exceptions thrown by getStringValue itself sit outside the try below, so they reach the
        // caller rather than being logged.
        if (val == null)
        {
          try
          {
            // The default is written before val is assigned, so a failed write leaves val null;
            // while the read keeps returning null, every read repeats this write attempt.
            setStringValue(DEF_REGNAME_FACEAUTHNG3_GUIDANCE, _DEF_FACEAUTHNG3_GUIDANCE);
            // Reached only when the write above returned normally; for example, a null read
            // followed by a successful write hands the caller _DEF_FACEAUTHNG3_GUIDANCE.
            val = _DEF_FACEAUTHNG3_GUIDANCE;
          }
          catch (Exception e)
          {
            // Only the message is logged and the exception is swallowed, so the caller gets null
            // back instead of an exception and must cope with a null result.
            ReaderLog.Info(e.Message);
          }
        }
        // Three possible results: the stored value when non-null, the default after a successful
        // seed, or null when the seed write threw.
        return val;
      }
      set
      {
        // Writes the given value with no check and no catch, so any exception from setStringValue
        // propagates to the caller; unlike the getter, nothing is logged here.
        setStringValue(DEF_REGNAME_FACEAUTHNG3_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Same lookup as the property above, keyed by DEF_REGNAME_FACEAUTHNG4_GUIDANCE; a null read
    /// seeds _DEF_FACEAUTHNG4_GUIDANCE, and a failed seed yields null.
    /// </summary>
    public static string DEF_FACEAUTHNG4_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_FACEAUTHNG4_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_FACEAUTHNG4_GUIDANCE, _DEF_FACEAUTHNG4_GUIDANCE);
            val = _DEF_FACEAUTHNG4_GUIDANCE;
          }
          catch (Exception e)
          {
            // The failure is swallowed here, so this getter can return null even though a default
            // field exists.
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_FACEAUTHNG4_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_FACEAUTHNG5_GUIDANCE; a missing value is replaced by
    /// _DEF_FACEAUTHNG5_GUIDANCE, which is written to the store before it is returned.
    /// </summary>
    public static string DEF_FACEAUTHNG5_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_FACEAUTHNG5_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_FACEAUTHNG5_GUIDANCE, _DEF_FACEAUTHNG5_GUIDANCE);
            val = _DEF_FACEAUTHNG5_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_FACEAUTHNG5_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_FACEAUTHNGRETRY_GUIDANCE with default
    /// _DEF_FACEAUTHNGRETRY_GUIDANCE; a non-null stored value, even an empty one, always wins over
    /// the default.
    /// </summary>
    public static string DEF_FACEAUTHNGRETRY_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_FACEAUTHNGRETRY_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_FACEAUTHNGRETRY_GUIDANCE, _DEF_FACEAUTHNGRETRY_GUIDANCE);
            val = _DEF_FACEAUTHNGRETRY_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        // Null here means both the read returned null and the seed write threw.
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_FACEAUTHNGRETRY_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_STAFFVISUALGUIDE_GUIDANCE; only its line wrapping differs from the
    /// others, and it follows the same seed-on-null rule with _DEF_STAFFVISUALGUIDE_GUIDANCE.
    /// </summary>
    public static string DEF_STAFFVISUALGUIDE_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_STAFFVISUALGUIDE_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(
              DEF_REGNAME_STAFFVISUALGUIDE_GUIDANCE, _DEF_STAFFVISUALGUIDE_GUIDANCE);
            val = _DEF_STAFFVISUALGUIDE_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        // Direct write with no catch; a failure here surfaces to the caller instead of going to
        // ReaderLog.
        setStringValue(
          DEF_REGNAME_STAFFVISUALGUIDE_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PINLOCKED_GUIDANCE; a null read seeds and returns
    /// _DEF_PINLOCKED_GUIDANCE unless the write throws.
    /// </summary>
    public static string DEF_PINLOCKED_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PINLOCKED_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PINLOCKED_GUIDANCE, _DEF_PINLOCKED_GUIDANCE);
            val = _DEF_PINLOCKED_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PINLOCKED_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_EXPIRED1_GUIDANCE with default _DEF_EXPIRED1_GUIDANCE; it is
    /// independent of the EXPIRED2 property below, and each keeps its own key.
    /// </summary>
    public static string DEF_EXPIRED1_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_EXPIRED1_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_EXPIRED1_GUIDANCE, _DEF_EXPIRED1_GUIDANCE);
            val = _DEF_EXPIRED1_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_EXPIRED1_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_EXPIRED2_GUIDANCE; seeding one of EXPIRED1 or EXPIRED2 never
    /// touches the other's key.
    /// </summary>
    public static string DEF_EXPIRED2_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_EXPIRED2_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_EXPIRED2_GUIDANCE, _DEF_EXPIRED2_GUIDANCE);
            val = _DEF_EXPIRED2_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_EXPIRED2_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_EXPIRATIONOFTERMSP_GUIDANCE with fallback
    /// _DEF_EXPIRATIONOFTERMSP_GUIDANCE, using the same null-only seeding.
    /// </summary>
    public static string DEF_EXPIRATIONOFTERMSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_EXPIRATIONOFTERMSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_EXPIRATIONOFTERMSP_GUIDANCE, _DEF_EXPIRATIONOFTERMSP_GUIDANCE);
            val = _DEF_EXPIRATIONOFTERMSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        // The result may be null after a logged write failure; callers that format or display it
        // need to handle that case.
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_EXPIRATIONOFTERMSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_OCRERROR_GUIDANCE; the first null read stores
    /// _DEF_OCRERROR_GUIDANCE through setStringValue and returns it.
    /// </summary>
    public static string DEF_OCRERROR_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_OCRERROR_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_OCRERROR_GUIDANCE, _DEF_OCRERROR_GUIDANCE);
            val = _DEF_OCRERROR_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_OCRERROR_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTPHARM_GUIDANCE with default _DEF_CONSENTPHARM_GUIDANCE; it
    /// has a separate key from the SP-suffixed property that follows.
    /// </summary>
    public static string DEF_CONSENTPHARM_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTPHARM_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTPHARM_GUIDANCE, _DEF_CONSENTPHARM_GUIDANCE);
            val = _DEF_CONSENTPHARM_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTPHARM_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTPHARMSP_GUIDANCE; changing its value or default leaves
    /// CONSENTPHARM untouched, because the two share no key.
    /// </summary>
    public static string DEF_CONSENTPHARMSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTPHARMSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTPHARMSP_GUIDANCE, _DEF_CONSENTPHARMSP_GUIDANCE);
            val = _DEF_CONSENTPHARMSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTPHARMSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTHEALTH_GUIDANCE; a null read seeds
    /// _DEF_CONSENTHEALTH_GUIDANCE, and any seed failure is only logged.
    /// </summary>
    public static string DEF_CONSENTHEALTH_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTHEALTH_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTHEALTH_GUIDANCE, _DEF_CONSENTHEALTH_GUIDANCE);
            val = _DEF_CONSENTHEALTH_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTHEALTH_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTHEALTHSP_GUIDANCE with default
    /// _DEF_CONSENTHEALTHSP_GUIDANCE, following the same read, seed and return order.
    /// </summary>
    public static string DEF_CONSENTHEALTHSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTHEALTHSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTHEALTHSP_GUIDANCE, _DEF_CONSENTHEALTHSP_GUIDANCE);
            val = _DEF_CONSENTHEALTHSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTHEALTHSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_UPDATE_GUIDANCE; the default _DEF_UPDATE_GUIDANCE is returned only
    /// after it has been written successfully.
    /// </summary>
    public static string DEF_UPDATE_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_UPDATE_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_UPDATE_GUIDANCE, _DEF_UPDATE_GUIDANCE);
            val = _DEF_UPDATE_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_UPDATE_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_UPDATESP_GUIDANCE, the SP-suffixed counterpart of UPDATE with its
    /// own key and default _DEF_UPDATESP_GUIDANCE.
    /// </summary>
    public static string DEF_UPDATESP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_UPDATESP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_UPDATESP_GUIDANCE, _DEF_UPDATESP_GUIDANCE);
            val = _DEF_UPDATESP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_UPDATESP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE, spelled as it
    /// stands; the property, key and default names must match exactly for the lookup to compile.
    /// </summary>
    public static string DEF_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE, _DEF_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE);
            val = _DEF_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE;
          }
          catch (Exception e)
          {
            // Logs only e.Message, so the exception type and stack are not recorded for this seed
            // failure.
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CERTIFICATEINVALIDATIONCREDENIALSVALID_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTDIAGNOSIS_GUIDANCE; a null read writes and returns
    /// _DEF_CONSENTDIAGNOSIS_GUIDANCE.
    /// </summary>
    public static string DEF_CONSENTDIAGNOSIS_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTDIAGNOSIS_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTDIAGNOSIS_GUIDANCE, _DEF_CONSENTDIAGNOSIS_GUIDANCE);
            val = _DEF_CONSENTDIAGNOSIS_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTDIAGNOSIS_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTDIAGNOSISSP_GUIDANCE with fallback
    /// _DEF_CONSENTDIAGNOSISSP_GUIDANCE, kept apart from CONSENTDIAGNOSIS by its own key.
    /// </summary>
    public static string DEF_CONSENTDIAGNOSISSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTDIAGNOSISSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTDIAGNOSISSP_GUIDANCE, _DEF_CONSENTDIAGNOSISSP_GUIDANCE);
            val = _DEF_CONSENTDIAGNOSISSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTDIAGNOSISSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTOPERATION_GUIDANCE; a stored non-null value is returned
    /// without any write.
    /// </summary>
    public static string DEF_CONSENTOPERATION_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTOPERATION_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTOPERATION_GUIDANCE, _DEF_CONSENTOPERATION_GUIDANCE);
            val = _DEF_CONSENTOPERATION_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTOPERATION_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_CONSENTOPERATIONSP_GUIDANCE; if seeding
    /// _DEF_CONSENTOPERATIONSP_GUIDANCE throws, this read returns null and the next read tries
    /// again.
    /// </summary>
    public static string DEF_CONSENTOPERATIONSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_CONSENTOPERATIONSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_CONSENTOPERATIONSP_GUIDANCE, _DEF_CONSENTOPERATIONSP_GUIDANCE);
            val = _DEF_CONSENTOPERATIONSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_CONSENTOPERATIONSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_SELECTPUBLICEXPENSEINFO_GUIDANCE with default
    /// _DEF_SELECTPUBLICEXPENSEINFO_GUIDANCE.
    /// </summary>
    public static string DEF_SELECTPUBLICEXPENSEINFO_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFO_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFO_GUIDANCE, _DEF_SELECTPUBLICEXPENSEINFO_GUIDANCE);
            val = _DEF_SELECTPUBLICEXPENSEINFO_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFO_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_SELECTPUBLICEXPENSEINFOSP_GUIDANCE; same seed-on-null logic with
    /// _DEF_SELECTPUBLICEXPENSEINFOSP_GUIDANCE.
    /// </summary>
    public static string DEF_SELECTPUBLICEXPENSEINFOSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFOSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFOSP_GUIDANCE, _DEF_SELECTPUBLICEXPENSEINFOSP_GUIDANCE);
            val = _DEF_SELECTPUBLICEXPENSEINFOSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFOSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// First of the numbered PUBLICEXPENSEINFORMATIONLIST settings, keyed by
    /// DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE; each number and SP variant below has its
    /// own key and default.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE with default
    /// _DEF_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST1SP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE; a null read seeds
    /// _DEF_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE; like every getter here,
    /// it returns null only when both the read and the seed write fail to supply a value.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONLIST2SP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE with fallback
    /// _DEF_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATION_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE; the setter writes
    /// any value, including one equal to the default, without comparing it.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONCONFIRMATIONSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// First of four numbered PUBLICEXPENSEINFORMATIONSELECT settings, each with an SP pair; this
    /// one uses DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE with default
    /// _DEF_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT1SP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE; a null read seeds
    /// _DEF_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE, following the same
    /// get/seed/log/set order as the rest.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT2SP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE with default
    /// _DEF_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE; seeding failures are
    /// only logged, never rethrown.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT3SP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE, the last numbered select
    /// setting; a null read writes _DEF_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE with default
    /// _DEF_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE.
    /// </summary>
    public static string DEF_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE, _DEF_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE);
            val = _DEF_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATIONSELECT4SP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_SELECTISSUANCEFORM_GUIDANCE; a null read seeds and returns
    /// _DEF_SELECTISSUANCEFORM_GUIDANCE.
    /// </summary>
    public static string DEF_SELECTISSUANCEFORM_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_SELECTISSUANCEFORM_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_SELECTISSUANCEFORM_GUIDANCE, _DEF_SELECTISSUANCEFORM_GUIDANCE);
            val = _DEF_SELECTISSUANCEFORM_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_SELECTISSUANCEFORM_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_SELECTISSUANCEFORMSP_GUIDANCE, the SP-suffixed pair of
    /// SELECTISSUANCEFORM with an independent key.
    /// </summary>
    public static string DEF_SELECTISSUANCEFORMSP_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_SELECTISSUANCEFORMSP_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_SELECTISSUANCEFORMSP_GUIDANCE, _DEF_SELECTISSUANCEFORMSP_GUIDANCE);
            val = _DEF_SELECTISSUANCEFORMSP_GUIDANCE;
          }
          catch (Exception e)
          {
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        setStringValue(DEF_REGNAME_SELECTISSUANCEFORMSP_GUIDANCE, value);
      }
    }

    /// <summary>
    /// Setting under DEF_REGNAME_SELECTKINDOFPRESCRIPTION_GUIDANCE; unlike most settings here, it
    /// has no SP-suffixed pair in this file.
    /// </summary>
    public static string DEF_SELECTKINDOFPRESCRIPTION_GUIDANCE
    {
      get
      {
        string val = getStringValue(DEF_REGNAME_SELECTKINDOFPRESCRIPTION_GUIDANCE);
        if (val == null)
        {
          try
          {
            setStringValue(DEF_REGNAME_SELECTKINDOFPRESCRIPTION_GUIDANCE, _DEF_SELECTKINDOFPRESCRIPTION_GUIDANCE);
            val = _DEF_SELECTKINDOFPRESCRIPTION_GUIDANCE;
          }
          catch (Exception e)
          {
            // As everywhere in this file, the swallowed failure leaves val null, so this getter
            // returns null rather than the default.
            ReaderLog.Info(e.Message);
          }
        }
        return val;
      }
      set
      {
        // Writes through without logging or catching; a later read returns whatever getStringValue
        // then yields for this key.
        setStringValue(DEF_REGNAME_SELECTKINDOFPRESCRIPTION_GUIDANCE, value);
      }
    }
  }
}
