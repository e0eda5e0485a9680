/*
 * Stores the application mode as its integer value in OQS-Auth\setting.ini under the user's
 * roaming application data folder (section Mode, key mode) and reads it back. SetMode writes the
 * number. GetMode parses it and maps 0, 1 and 2 to the enum, returning UnAttended whenever the
 * folder lookup, the parse or the range check fails.
 */
using System;
using System.Security.Cryptography;
using Common;
using static Common.Utility;

namespace Common
{
	public static class AplMode
	{
		private static readonly KernelApi kapi = new KernelApi();

		public enum Mode
		{
			UnAttended = 0,
			PinAuth,
            NoPinDelegate
		}

        /// <summary>
        /// モード切替
        /// </summary>
        public static void SetMode(Mode mode)
        {
            string settingPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // モードの保存
            kapi.WriteProfileString(settingPath + @"\OQS-Auth\setting.ini", "Mode", "mode", ((int)mode).ToString());
        }

		public static Mode GetMode()
		{
			string settingPath = "";

			try
			{
				settingPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			}
			catch(Exception e)
			{
				ErrorLog("GetFolderPath exception", e);
				return Mode.UnAttended;
			}
			string iniMode = kapi.GetProfileString(settingPath + @"\OQS-Auth\setting.ini", "Mode", "mode");
			int intMode = 0;
			try
			{
				// If parsing throws, intMode keeps 0, so an unparsable entry also yields
				// UnAttended.
				intMode = int.Parse(iniMode);
			}
			catch(Exception e)
			{
				ErrorLog("Parse mode exception", e);
			}

			switch(intMode)
			{
				case (int)Mode.UnAttended:
					return Mode.UnAttended;
				case (int)Mode.PinAuth:
					return Mode.PinAuth;
                case (int)Mode.NoPinDelegate:
                    return Mode.NoPinDelegate;
                // For example, a stored "2" returns NoPinDelegate, while "7" is logged here and
                // becomes UnAttended.
                default:
					ErrorLog("Incorrect mode {0}", intMode);
					return Mode.UnAttended;
			}
		}
	}

}
