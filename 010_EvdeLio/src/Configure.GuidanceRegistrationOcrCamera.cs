/*
 * Exposes guidance texts and OCR camera, screen and PIN settings as static properties of
 * Configure, each backed by a named entry that is read and written through
 * getStringValue/setStringValue or getInt32Value/setInt32Value. Every getter reads its entry
 * first. When the read signals absence (null for strings, DEF_GETINTVALUE_FAIL for integers), the
 * getter writes the built-in default back and returns it, so the next read finds a stored value.
 * If that write throws, the message goes to ReaderLog.Info and the getter returns the unfilled
 * result instead of the default. Setters write straight through with no catch, and no property
 * keeps a field of its own.
 */
using Microsoft.Win32;
using System;

namespace EvdeLio
{
	public partial class Configure
	{
		/// <summary>
		/// Every string property in this file repeats this exact shape, differing only in the
		/// DEF_REGNAME_ constant and the underscore-prefixed default field it uses.
		/// </summary>
		public static String DEF_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE
		{
			// The name constant must be the same in the read, the seeding write and the setter. If
			// they differed, the default would be written to one entry while another is read, so
			// every read would seed again.
			get
			{
				String ret = (getStringValue(DEF_REGNAME_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE));
				// Only null counts as missing. An empty string stored under the name is returned
				// as is and is never replaced by the default.
				if(ret == null)
				{
					// The write comes before the assignment. If setStringValue throws, ret is
					// still null and the caller gets null rather than the default text.
					try
					{
						setStringValue(DEF_REGNAME_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE,_DEF_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE);
						// The character before the default field is a full-width space, which C#
						// accepts as ordinary whitespace.
						ret =　_DEF_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE;
					}
					catch(Exception e)
					{
						// Only the exception message is logged, at Info level. The stack trace is
						// dropped and the exception does not leave the getter.
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				// The setter has no try block, so a failure in setStringValue reaches the caller,
				// unlike the getter's seeding write.
				setStringValue(DEF_REGNAME_CONFIRMCOMPLETEPRESCRIPTIONNOEXIST_GUIDANCE,value);
			}
		}
		public static String DEF_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE
		{
			get
			{
				// This uses the same read-then-seed flow, keyed by its own name constant. A first
				// read on an empty store returns
				// _DEF_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE, and later reads return
				// whatever is stored.
				String ret = (getStringValue(DEF_REGNAME_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE,_DEF_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE);
						ret =　_DEF_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONFIRMATIONCOMPLETENOPRESCRIPTIONSP_GUIDANCE,value);
			}
		}
		public static String DEF_SELECTPROVISION_GUIDANCE
		{
			get
			{
				// The default comes from _DEF_SELECTPROVISION_GUIDANCE. A value written through
				// the setter takes precedence over it on every later read.
				String ret = (getStringValue(DEF_REGNAME_SELECTPROVISION_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_SELECTPROVISION_GUIDANCE,_DEF_SELECTPROVISION_GUIDANCE);
						ret =　_DEF_SELECTPROVISION_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTPROVISION_GUIDANCE,value);
			}
		}
		public static String DEF_SELECTPROVISIONSP_GUIDANCE
		{
			get
			{
				// This is kept separate from DEF_SELECTPROVISION_GUIDANCE. Each has its own entry
				// and default, so changing one leaves the other untouched.
				String ret = (getStringValue(DEF_REGNAME_SELECTPROVISIONSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_SELECTPROVISIONSP_GUIDANCE,_DEF_SELECTPROVISIONSP_GUIDANCE);
						ret =　_DEF_SELECTPROVISIONSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTPROVISIONSP_GUIDANCE,value);
			}
		}
		public static String DEF_CANCELLATION_GUIDANCE
		{
			get
			{
				// If the store can be read but not written, each call repeats the failed seeding
				// write and logs again, and it returns null every time.
				String ret = (getStringValue(DEF_REGNAME_CANCELLATION_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_CANCELLATION_GUIDANCE,_DEF_CANCELLATION_GUIDANCE);
						ret =　_DEF_CANCELLATION_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_CANCELLATION_GUIDANCE,value);
			}
		}
		public static String DEF_FORGET_GUIDANCE
		{
			get
			{
				// A null returned here means both the read found nothing and the seeding write
				// failed. Callers that display the text should expect that case.
				String ret = (getStringValue(DEF_REGNAME_FORGET_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_FORGET_GUIDANCE,_DEF_FORGET_GUIDANCE);
						ret =　_DEF_FORGET_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_FORGET_GUIDANCE,value);
			}
		}
		public static String DEF_HEALTHINSURANCECARDREGISTRATION_GUIDANCE
		{
			get
			{
				// The entry is seeded lazily, so it first appears in the store only after
				// something reads this property, not at startup.
				String ret = (getStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTRATION_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTRATION_GUIDANCE,_DEF_HEALTHINSURANCECARDREGISTRATION_GUIDANCE);
						ret =　_DEF_HEALTHINSURANCECARDREGISTRATION_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTRATION_GUIDANCE,value);
			}
		}
		public static String DEF_REGISTEND_GUIDANCE
		{
			get
			{
				// Passing null to the setter hands null to setStringValue. The next get then
				// treats the entry as missing only if getStringValue reports null for it.
				String ret = (getStringValue(DEF_REGNAME_REGISTEND_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_REGISTEND_GUIDANCE,_DEF_REGISTEND_GUIDANCE);
						ret =　_DEF_REGISTEND_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_REGISTEND_GUIDANCE,value);
			}
		}
		public static String DEF_MNPMAINTENANCE_GUIDANCE
		{
			get
			{
				// This uses the same pattern, keyed by DEF_REGNAME_MNPMAINTENANCE_GUIDANCE, with
				// _DEF_MNPMAINTENANCE_GUIDANCE as the value written on first read.
				String ret = (getStringValue(DEF_REGNAME_MNPMAINTENANCE_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_MNPMAINTENANCE_GUIDANCE,_DEF_MNPMAINTENANCE_GUIDANCE);
						ret =　_DEF_MNPMAINTENANCE_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_MNPMAINTENANCE_GUIDANCE,value);
			}
		}
		public static String DEF_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE
		{
			get
			{
				// The complete, error and accept texts that follow are three independent entries.
				// Each one is seeded separately the first time it is read.
				String ret = (getStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE,_DEF_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE);
						ret =　_DEF_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTCOMPLETE_GUIDANCE,value);
			}
		}
		public static String DEF_HEALTHINSURANCECARDREGISTERROR_GUIDANCE
		{
			get
			{
				// This reads the entry keyed by
				// DEF_REGNAME_HEALTHINSURANCECARDREGISTERROR_GUIDANCE and falls back to
				// _DEF_HEALTHINSURANCECARDREGISTERROR_GUIDANCE when null.
				String ret = (getStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTERROR_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTERROR_GUIDANCE,_DEF_HEALTHINSURANCECARDREGISTERROR_GUIDANCE);
						ret =　_DEF_HEALTHINSURANCECARDREGISTERROR_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTERROR_GUIDANCE,value);
			}
		}
		public static String DEF_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE,_DEF_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE);
						ret =　_DEF_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_HEALTHINSURANCECARDREGISTACCEPT_GUIDANCE,value);
			}
		}
		public static String DEF_INSURERINQUIRY_GUIDANCE
		{
			get
			{
				// Reading and seeding are not atomic. Two threads that both see null will both
				// write the same default, which leaves the stored value unchanged.
				String ret = (getStringValue(DEF_REGNAME_INSURERINQUIRY_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_INSURERINQUIRY_GUIDANCE,_DEF_INSURERINQUIRY_GUIDANCE);
						ret =　_DEF_INSURERINQUIRY_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_INSURERINQUIRY_GUIDANCE,value);
			}
		}
		public static String DEF_MODEERROR_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_MODEERROR_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_MODEERROR_GUIDANCE,_DEF_MODEERROR_GUIDANCE);
						ret =　_DEF_MODEERROR_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_MODEERROR_GUIDANCE,value);
			}
		}
		public static String DEF_CONNECTERROR_GUIDANCE
		{
			get
			{
				// DEF_CONNECTERROR_GUIDANCE and DEF_CONNECTERRORSP_GUIDANCE are separate entries
				// with separate defaults.
				String ret = (getStringValue(DEF_REGNAME_CONNECTERROR_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_CONNECTERROR_GUIDANCE,_DEF_CONNECTERROR_GUIDANCE);
						ret =　_DEF_CONNECTERROR_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONNECTERROR_GUIDANCE,value);
			}
		}
		public static String DEF_CONNECTERRORSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_CONNECTERRORSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_CONNECTERRORSP_GUIDANCE,_DEF_CONNECTERRORSP_GUIDANCE);
						ret =　_DEF_CONNECTERRORSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONNECTERRORSP_GUIDANCE,value);
			}
		}
		public static String DEF_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE,_DEF_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE);
						ret =　_DEF_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTPUBLICEXPENSEINFOFAILURE_GUIDANCE,value);
			}
		}
		public static String DEF_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE
		{
			get
			{
				// The property name, the entry name constant and the default field all share the
				// same spelling. A rename must update all three together, or the build fails on an
				// unknown identifier.
				String ret = (getStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE,_DEF_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE);
						ret =　_DEF_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_PUBLICEXPENSEINFORMATINFALURESP_GUIDANCE,value);
			}
		}
		public static String DEF_REFERRALINFORMATIONFAILURE_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_REFERRALINFORMATIONFAILURE_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_REFERRALINFORMATIONFAILURE_GUIDANCE,_DEF_REFERRALINFORMATIONFAILURE_GUIDANCE);
						ret =　_DEF_REFERRALINFORMATIONFAILURE_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_REFERRALINFORMATIONFAILURE_GUIDANCE,value);
			}
		}
		public static String DEF_REFERRALINFORMATIONFAILURESP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_REFERRALINFORMATIONFAILURESP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_REFERRALINFORMATIONFAILURESP_GUIDANCE,_DEF_REFERRALINFORMATIONFAILURESP_GUIDANCE);
						ret =　_DEF_REFERRALINFORMATIONFAILURESP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_REFERRALINFORMATIONFAILURESP_GUIDANCE,value);
			}
		}
		public static String DEF_ONSHIKAKUBERROR_GUIDANCE
		{
			get
			{
				// This uses the same read-then-seed flow, keyed by
				// DEF_REGNAME_ONSHIKAKUBERROR_GUIDANCE.
				String ret = (getStringValue(DEF_REGNAME_ONSHIKAKUBERROR_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_ONSHIKAKUBERROR_GUIDANCE,_DEF_ONSHIKAKUBERROR_GUIDANCE);
						ret =　_DEF_ONSHIKAKUBERROR_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_ONSHIKAKUBERROR_GUIDANCE,value);
			}
		}
		public static String DEF_PHONESELECTSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_PHONESELECTSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_PHONESELECTSP_GUIDANCE,_DEF_PHONESELECTSP_GUIDANCE);
						ret =　_DEF_PHONESELECTSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_PHONESELECTSP_GUIDANCE,value);
			}
		}
		public static String DEF_READERNOTCONNECTERRORSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_READERNOTCONNECTERRORSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_READERNOTCONNECTERRORSP_GUIDANCE,_DEF_READERNOTCONNECTERRORSP_GUIDANCE);
						ret =　_DEF_READERNOTCONNECTERRORSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_READERNOTCONNECTERRORSP_GUIDANCE,value);
			}
		}
		public static String DEF_IPHONEGUIDESP_GUIDANCE
		{
			get
			{
				// This is one of a run of separately stored texts: iPhone guide, password auth,
				// Android guide, password error, read failure, password lock and phone detect.
				// Each has its own default.
				String ret = (getStringValue(DEF_REGNAME_IPHONEGUIDESP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_IPHONEGUIDESP_GUIDANCE,_DEF_IPHONEGUIDESP_GUIDANCE);
						ret =　_DEF_IPHONEGUIDESP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_IPHONEGUIDESP_GUIDANCE,value);
			}
		}
		public static String DEF_PASSWORDAUTHSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_PASSWORDAUTHSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_PASSWORDAUTHSP_GUIDANCE,_DEF_PASSWORDAUTHSP_GUIDANCE);
						ret =　_DEF_PASSWORDAUTHSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_PASSWORDAUTHSP_GUIDANCE,value);
			}
		}
		public static String DEF_ANDROIDGUIDESP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_ANDROIDGUIDESP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_ANDROIDGUIDESP_GUIDANCE,_DEF_ANDROIDGUIDESP_GUIDANCE);
						ret =　_DEF_ANDROIDGUIDESP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_ANDROIDGUIDESP_GUIDANCE,value);
			}
		}
		public static String DEF_PASSWORDERRORSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_PASSWORDERRORSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_PASSWORDERRORSP_GUIDANCE,_DEF_PASSWORDERRORSP_GUIDANCE);
						ret =　_DEF_PASSWORDERRORSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_PASSWORDERRORSP_GUIDANCE,value);
			}
		}
		public static String DEF_READFAILURESP_GUIDANCE
		{
			get
			{
				// On an empty store, the first read writes _DEF_READFAILURESP_GUIDANCE and returns
				// it. The second read returns the stored copy without writing.
				String ret = (getStringValue(DEF_REGNAME_READFAILURESP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_READFAILURESP_GUIDANCE,_DEF_READFAILURESP_GUIDANCE);
						ret =　_DEF_READFAILURESP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_READFAILURESP_GUIDANCE,value);
			}
		}
		public static String DEF_PASSWORDLOCKSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_PASSWORDLOCKSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_PASSWORDLOCKSP_GUIDANCE,_DEF_PASSWORDLOCKSP_GUIDANCE);
						ret =　_DEF_PASSWORDLOCKSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_PASSWORDLOCKSP_GUIDANCE,value);
			}
		}
		public static String DEF_PHONEDETECTSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_PHONEDETECTSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_PHONEDETECTSP_GUIDANCE,_DEF_PHONEDETECTSP_GUIDANCE);
						ret =　_DEF_PHONEDETECTSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_PHONEDETECTSP_GUIDANCE,value);
			}
		}
		public static String DEF_CALLSTAFF_GUIDANCE
		{
			get
			{
				// This is the last pair of string settings, a plain and an SP variant, each read
				// and seeded on its own.
				String ret = (getStringValue(DEF_REGNAME_CALLSTAFF_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_CALLSTAFF_GUIDANCE,_DEF_CALLSTAFF_GUIDANCE);
						ret =　_DEF_CALLSTAFF_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_CALLSTAFF_GUIDANCE,value);
			}
		}
		public static String DEF_CALLSTAFFSP_GUIDANCE
		{
			get
			{
				String ret = (getStringValue(DEF_REGNAME_CALLSTAFFSP_GUIDANCE));
				if(ret == null)
				{
					try
					{
						setStringValue(DEF_REGNAME_CALLSTAFFSP_GUIDANCE,_DEF_CALLSTAFFSP_GUIDANCE);
						ret =　_DEF_CALLSTAFFSP_GUIDANCE;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setStringValue(DEF_REGNAME_CALLSTAFFSP_GUIDANCE,value);
			}
		}
		public static int DEF_OCR_AE_STABILIZATION_TIME
		{
			get
			{
				// Integer settings use DEF_GETINTVALUE_FAIL instead of null to signal absence,
				// since an int cannot be null.
				int ret = (getInt32Value(DEF_REGNAME_OCR_AE_STABILIZATION_TIME));
				// Any stored value equal to DEF_GETINTVALUE_FAIL is handled exactly like a missing
				// entry and is overwritten with 0 on read.
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// The default is the literal 0. A first read on an empty store writes 0
						// and returns 0, and later reads return the stored 0 without writing.
						setInt32Value(DEF_REGNAME_OCR_AE_STABILIZATION_TIME,0);
						ret =　0;
					}
					catch(Exception e)
					{
						// If the seeding write fails, ret still holds DEF_GETINTVALUE_FAIL, so the
						// getter returns that sentinel instead of 0.
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_AE_STABILIZATION_TIME,value);
			}
		}

		public static int DEF_OCR_ME_STABILIZATION_TIME
		{
			get
			{
				// This works the same way as DEF_OCR_AE_STABILIZATION_TIME, with a separate entry
				// name and the same default of 0.
				int ret = (getInt32Value(DEF_REGNAME_OCR_ME_STABILIZATION_TIME));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_ME_STABILIZATION_TIME, 0);
						ret = 0;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_ME_STABILIZATION_TIME, value);
			}
		}

		public static int DEF_SCREEN_BRIGHTNESS_LEVEL
		{
			get
			{
				// The default is 60. No range check is made, so any integer passed to the setter
				// is stored and returned unchanged.
				int ret = (getInt32Value(DEF_REGNAME_SCREEN_BRIGHTNESS_LEVEL));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// Example: the read returns DEF_GETINTVALUE_FAIL, 60 is written, and 60 is
						// returned. The next read gets 60 from the store.
						setInt32Value(DEF_REGNAME_SCREEN_BRIGHTNESS_LEVEL, 60);
						ret = 60;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_SCREEN_BRIGHTNESS_LEVEL, value);
			}
		}

		public static int DEF_PIN_RANDOMIZE_FLAG
		{
			get
			{
				// The default is 1 rather than 0. Nothing here limits the value to 0 or 1, so
				// callers decide how other integers are read.
				int ret = (getInt32Value(DEF_REGNAME_PIN_RANDOMIZE_FLAG));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// The literal is written first and then assigned, so a failed write leaves
						// ret at DEF_GETINTVALUE_FAIL, not 1.
						setInt32Value(DEF_REGNAME_PIN_RANDOMIZE_FLAG, 1); 
						ret = 1;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_PIN_RANDOMIZE_FLAG, value);
			}
		}
		
		// OCR功能額外需使用到的常數型態設定
		public static int DEF_OCR_CAMERA_TRIM_START_POS_X
		{
			// Unlike the literal defaults above, the trim and resolution settings take their
			// defaults from underscore-prefixed fields defined elsewhere in Configure.
			get
			{
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_START_POS_X));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_START_POS_X, _DEF_OCR_CAMERA_TRIM_START_POS_X);
						ret = _DEF_OCR_CAMERA_TRIM_START_POS_X;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_START_POS_X, value);
			}
		}
		public static int DEF_OCR_CAMERA_TRIM_START_POS_Y
		{
			get
			{
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_START_POS_Y));
				// This is the vertical counterpart of DEF_OCR_CAMERA_TRIM_START_POS_X, stored and
				// seeded independently.
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_START_POS_Y, _DEF_OCR_CAMERA_TRIM_START_POS_Y);
						ret = _DEF_OCR_CAMERA_TRIM_START_POS_Y;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_START_POS_Y, value);
			}
		}
		public static int DEF_OCR_CAMERA_TRIM_RANGE_X
		{
			get
			{
				// The trim start and range are separate entries. Nothing here checks that start
				// plus range stays within DEF_OCR_CAMERA_RESOLUTION_X.
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_RANGE_X));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_RANGE_X, _DEF_OCR_CAMERA_TRIM_RANGE_X);
						ret = _DEF_OCR_CAMERA_TRIM_RANGE_X;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_RANGE_X, value);
			}
		}
		public static int DEF_OCR_CAMERA_TRIM_RANGE_Y
		{
			get
			{
				// The vertical range is read and seeded on its own. It is not derived from the
				// other trim or resolution values.
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_RANGE_Y));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_RANGE_Y, _DEF_OCR_CAMERA_TRIM_RANGE_Y);
						ret = _DEF_OCR_CAMERA_TRIM_RANGE_Y;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_CAMERA_TRIM_RANGE_Y, value);
			}
		}
		public static int DEF_OCR_CAMERA_FPS
		{
			get
			{
				// The default is 30. On an empty store the first read writes 30 and returns it. A
				// value set later, such as 15, is returned as written.
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_FPS));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_FPS, 30);
						ret = 30;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_CAMERA_FPS, value);
			}
		}
		public static int DEF_OCR_CAMERA_RESOLUTION_X
		{
			get
			{
				// The horizontal resolution defaults to _DEF_OCR_CAMERA_RESOLUTION_X when the
				// entry is missing.
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_RESOLUTION_X));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_RESOLUTION_X, _DEF_OCR_CAMERA_RESOLUTION_X);
						ret = _DEF_OCR_CAMERA_RESOLUTION_X;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				setInt32Value(DEF_REGNAME_OCR_CAMERA_RESOLUTION_X, value);
			}
		}
		public static int DEF_OCR_CAMERA_RESOLUTION_Y
		{
			get
			{
				// The vertical resolution is stored apart from the horizontal one, so setting one
				// dimension leaves the other at its stored or default value.
				int ret = (getInt32Value(DEF_REGNAME_OCR_CAMERA_RESOLUTION_Y));
				if(ret == DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_OCR_CAMERA_RESOLUTION_Y, _DEF_OCR_CAMERA_RESOLUTION_Y);
						ret = _DEF_OCR_CAMERA_RESOLUTION_Y;
					}
					catch(Exception e)
					{
						ReaderLog.Info(e.Message);
					}
				}
				return ret;
			}
			set
			{
				// As with every setter here, the value goes straight to setInt32Value without
				// validation or a catch.
				setInt32Value(DEF_REGNAME_OCR_CAMERA_RESOLUTION_Y, value);
			}
		}
	}
}
