/*
 * Static properties read settings by key through getInt32Value and getStringValue and write them
 * back through setInt32Value and setStringValue. Each getter reads first; if an integer read
 * returns DEF_GETINTVALUE_FAIL, or a string read returns null, it tries to store a default and
 * return it. The default is a literal or a matching _DEF_ field. If storing the default throws,
 * the exception is logged through ReaderLog and swallowed, and the getter returns the failure
 * marker it read. Setters write straight through, with no check and no catch. So the first read of
 * a missing key also writes to the store, and later reads find the stored value.
 */
using System;
using Microsoft.Win32;

namespace EvdeLio
{
	/// <summary>クラス定義</summary>
	/// <remarks>
	/// 機能：
	///   設定値の読み出し、書き込み
	/// </remarks>
	public partial class Configure
	{
		#region 値読み込みから設定値取得

		#region 応止めん起動時認証有効化時のActiveRoute.NoPinDelegateAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]②
		//----------------------------------------
		/// <summary>
		/// 応止めん起動時認証有効化時のActiveRoute.NoPinDelegateAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]②
		/// </summary>
		//----------------------------------------
		public static int ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_DELAYTIME
		{
			// Reads the delay by key. A result of DEF_GETINTVALUE_FAIL counts as missing; the
			// getter then seeds 1000 and returns it, otherwise it returns the stored integer
			// unchanged.
			get
			{
				int iValue = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_DELAYTIME);
				// This sentinel comparison is the only failure test. A stored value that happens
				// to equal DEF_GETINTVALUE_FAIL is treated as missing and is overwritten with 1000
				// on the next read.
				if (iValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// The default is written back, not only returned, so after one successful
						// fallback every later read takes the normal path and skips this block.
						setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_DELAYTIME, 1000);
						// Runs only after the write has returned. If setInt32Value throws, this
						// assignment is skipped and the getter returns DEF_GETINTVALUE_FAIL
						// instead of 1000.
						iValue = 1000;
					}
					catch (Exception e)
					{
						// Only the exception message is logged, at Info level. Swallowing it keeps
						// the getter from throwing when the default cannot be stored.
						ReaderLog.Info(e.Message);
					}
				}
				// Returns the stored value, the seeded 1000, or the sentinel when seeding failed.
				// Callers that use this as a wait time receive whichever of the three applies.
				return iValue;
			}
			set
			{
				// Stores the value as given, with no range check and no try block. Zero or
				// negative values are kept, and a failing write propagates to the caller.
				Configure.setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_NOPINDELEGATEASYNC_DELAYTIME, value);
			}
		}
		#endregion

		#region 応止めん起動時認証有効化時のRecordInsurerStation.RecordInsuranceAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]③
		//----------------------------------------
		/// <summary>
		/// 応止めん起動時認証有効化時のRecordInsurerStation.RecordInsuranceAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]③
		/// </summary>
		//----------------------------------------
		public static int ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_DELAYTIME
		{
			// Uses the same read-then-seed steps as the NoPinDelegateAsync delay, with its own key
			// and the same default of 1000.
			get
			{
				int iValue = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_DELAYTIME);
				// Only an exact match with the sentinel triggers seeding. Any other value,
				// including zero or a negative number, is returned unchanged.
				if (iValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_DELAYTIME, 1000);
						// Set after the write so the returned value agrees with what was stored.
						// On a write exception the sentinel is returned instead.
						iValue = 1000;
					}
					catch (Exception e)
					{
						// The write failure is logged and swallowed. The next read repeats the
						// whole attempt, because nothing was stored.
						ReaderLog.Info(e.Message);
					}
				}
				return iValue;
			}
			set
			{
				// Unchecked write. An exception here is not caught, unlike the write in the
				// getter.
				Configure.setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_RECORDINSURANCEASYNC_DELAYTIME, value);
			}
		}
		#endregion

		#region 応止めん起動時認証有効化時のReceptionStation.FinalizeAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]④
		//----------------------------------------
		/// <summary>
		/// 応止めん起動時認証有効化時のReceptionStation.FinalizeAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]④
		/// </summary>
		//----------------------------------------
		public static int ONSHI_AUTH_DEBUG_FINALIZEASYNC_DELAYTIME
		{
			// Another 1000 default, under its own key, so each wait can be tuned separately in the
			// store.
			get
			{
				int iValue = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_FINALIZEASYNC_DELAYTIME);
				if (iValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// Seeds the key on the first read of a missing value.
						setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_FINALIZEASYNC_DELAYTIME, 1000);
						iValue = 1000;
					}
					catch (Exception e)
					{
						// Swallowed at Info level; the getter then returns DEF_GETINTVALUE_FAIL.
						ReaderLog.Info(e.Message);
					}
				}
				return iValue;
			}
			set
			{
				// Writes straight through. The getter returns the new value on the next read
				// unless it equals the sentinel.
				Configure.setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_FINALIZEASYNC_DELAYTIME, value);
			}
		}
		#endregion

		#region 応止めん起動時認証有効化時の顔カメラモジュール自動起動時の処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]⑨
		//----------------------------------------
		/// <summary>
		/// 応止めん起動時認証有効化時の顔カメラモジュール自動起動時の処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]⑨
		/// </summary>
		//----------------------------------------
		public static int F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_DELAYTIME
		{
			// Same pattern and the same 1000 default, under the F5FRKJNH key.
			get
			{
				int iValue = getInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_DELAYTIME);
				if (iValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// Written before the local is set, so a failed write leaves the sentinel
						// as the result.
						setInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_DELAYTIME, 1000);
						iValue = 1000;
					}
					catch (Exception e)
					{
						// Info-level log of the message only.
						ReaderLog.Info(e.Message);
					}
				}
				return iValue;
			}
			set
			{
				// No validation; the value is stored as given.
				Configure.setInt32Value(DEF_REGNAME_F5FRKJNH_DEBUG_FJKJNH_GETPORTRAITR_DELAYTIME, value);
			}
		}
		#endregion

		#region 応止めん起動時認証有効化時のActiveRoute.ModeInquiryDelegateAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]⑪
		//----------------------------------------
		/// <summary>
		/// 応止めん起動時認証有効化時のActiveRoute.ModeInquiryDelegateAsync メソッド処理待機秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]⑪
		/// </summary>
		//----------------------------------------
		public static int ONSHI_AUTH_DEBUG_MODE_INQUIRY_DELAYTIME
		{
			// Default 1000, seeded when the read reports failure.
			get
			{
				int iValue = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODE_INQUIRY_DELAYTIME);
				if (iValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODE_INQUIRY_DELAYTIME, 1000);
						// Reached only when setInt32Value returns without throwing.
						iValue = 1000;
					}
					catch (Exception e)
					{
						// The swallowed exception means a missing key stays missing, and every
						// read retries the write.
						ReaderLog.Info(e.Message);
					}
				}
				return iValue;
			}
			set
			{
				// Unchecked write with no catch.
				Configure.setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_MODE_INQUIRY_DELAYTIME, value);
			}
		}
		#endregion

		#region 応止めん起動時認証有効化時のActiveRoute.ModeInquiryDelegateAsync メソッド処理内delay秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]⑪
		//----------------------------------------
		/// <summary>
		/// 応止めん起動時認証有効化時のActiveRoute.ModeInquiryDelegateAsync メソッド処理内delay秒数(秒) [UT-00-012-M_システム要件定義書_認証設計チーム]⑪
		/// </summary>
		//----------------------------------------
		public static int ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME
		{
			// This wait has its own key and its own 1000 default, so it does not change when the
			// ModeInquiry wait above changes.
			get
			{
				int iValue = getInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME);
				if (iValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME, 1000);
						// Matches the value written above, so the first read and every later read
						// return the same 1000.
						iValue = 1000;
					}
					catch (Exception e)
					{
						// Logged at Info; the getter then returns the sentinel.
						ReaderLog.Info(e.Message);
					}
				}
				return iValue;
			}
			set
			{
				// Stores the value unchanged.
				Configure.setInt32Value(DEF_REGNAME_ONSHI_AUTH_DEBUG_END_CHECK_DELAYTIME, value);
			}
		}
		#endregion

		#region OCR処理時のリーダパワーダウン・アップをするAPIを呼び出すフラグ
		/// <summary>
		/// The flag is kept as an int, not a bool. A missing value seeds 1, and any other stored
		/// integer is returned unchanged, so callers decide how to read it.
		/// </summary>
		public static int DEF_OCR_DEBUG_READERPOWER_API_ISCALL
		{
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_OCR_DEBUG_READERPOWER_API_ISCALL);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						// Seeds 1 rather than the 1000 used by the delays above.
						setInt32Value(DEF_REGNAME_OCR_DEBUG_READERPOWER_API_ISCALL, 1);
						farmaValue = 1;
					}
					catch (Exception e)
					{
						// Unlike the delay getters, a write failure here is logged at Warn level.
						ReaderLog.Warn(e.Message);
					}
				}
				// The result is 1, the stored integer, or DEF_GETINTVALUE_FAIL when seeding
				// failed.
				return farmaValue;
			}
			set
			{
				// Any integer is accepted.
				Configure.setInt32Value(DEF_REGNAME_OCR_DEBUG_READERPOWER_API_ISCALL, value);
			}
		}
		#endregion

		/// <summary>顔認証データフォルダーのパス</summary>
		public static string DEF_FACEAUTH_DATA_FOLDER_PATH
		{
			// This is the string form of the pattern. Only null counts as missing, so a non-null
			// result, even an empty one, is returned without seeding. The default comes from the
			// _DEF_FACEAUTH_DATA_FOLDER_PATH field.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_FACEAUTH_DATA_FOLDER_PATH);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_FACEAUTH_DATA_FOLDER_PATH,
						  _DEF_FACEAUTH_DATA_FOLDER_PATH);
						// Skipped when setStringValue throws. The getter then returns null, so
						// code that builds paths from this value must allow for null.
						milleniumValue = _DEF_FACEAUTH_DATA_FOLDER_PATH;

					}
					catch (Exception e)
					{
						// Warn-level log of the message only.
						ReaderLog.Warn(e.Message);
					}
				}
				// Returns the stored path, the field default, or null.
				return milleniumValue;
			}
			set
			{
				// The path is stored without any check on its form or existence.
				setStringValue(DEF_REGNAME_FACEAUTH_DATA_FOLDER_PATH, value);
			}
		}

		/// <summary>初期接続処理　受付開始</summary>
		public static string DEF_CONNECTION_PROCESS_FILE_PATH
		{
			// Same string pattern, keyed by DEF_REGNAME_CONNECTION_PROCESS_FILE_PATH, with its
			// default taken from the matching _DEF_ field.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_CONNECTION_PROCESS_FILE_PATH);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_CONNECTION_PROCESS_FILE_PATH,
						  _DEF_CONNECTION_PROCESS_FILE_PATH);
						// Set only after the default has been stored.
						milleniumValue = _DEF_CONNECTION_PROCESS_FILE_PATH;

					}
					catch (Exception e)
					{
						// Swallowed; null is returned.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_CONNECTION_PROCESS_FILE_PATH, value);
			}
		}

		/// <summary>画面下道案内用　リーダとの処理中ダイアログメッセージ</summary>
		public static string DEF_NAVIGATION_DISPLAY_NAME
		{
			// Dialog text read by key. When the key is missing, the _DEF_NAVIGATION_DISPLAY_NAME
			// field is seeded and returned.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_NAVIGATION_DISPLAY_NAME);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_NAVIGATION_DISPLAY_NAME,
						  _DEF_NAVIGATION_DISPLAY_NAME);
						// Keeps the returned text equal to the stored default.
						milleniumValue = _DEF_NAVIGATION_DISPLAY_NAME;

					}
					catch (Exception e)
					{
						// On failure the getter returns null, not the field default.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Overwrites the stored text directly.
				setStringValue(DEF_REGNAME_NAVIGATION_DISPLAY_NAME, value);
			}
		}

		/// <summary>プレビュー表示OCRカメラ　表示位置X</summary>
		public static int DEF_PREVIEW_LOCATION_X
		{
			// The preview X position defaults to 0 when the read reports failure, and 0 is stored
			// so later reads find it.
			get
			{
				// 数字型のデフォルト値定義
				int milleniumValue = getInt32Value(
				  DEF_REGNAME_PREVIEW_LOCATION_X);

				// 取得不可の場合に登録を試行
				if (milleniumValue == DEF_GETINTVALUE_FAIL)
				{
					// その1
					try
					{
						// 数字型レジストリへの保存値定義
						setInt32Value(
						  DEF_REGNAME_PREVIEW_LOCATION_X,
						  0);
						// Only reached on a successful write. Otherwise the sentinel is returned
						// as the X position.
						milleniumValue = 0;

					}
					catch (Exception e)
					{
						// Warn level, message only.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Any integer, including negative offsets, is stored as given.
				setInt32Value(DEF_REGNAME_PREVIEW_LOCATION_X, value);
			}
		}

		/// <summary>プレビュー表示OCRカメラ　表示位置Y</summary>
		public static int DEF_PREVIEW_LOCATION_Y
		{
			// Mirrors the X position with its own key and the same 0 default. X and Y are seeded
			// independently, so one can exist without the other.
			get
			{
				// 数字型のデフォルト値定義
				int milleniumValue = getInt32Value(
				  DEF_REGNAME_PREVIEW_LOCATION_Y);

				// 取得不可の場合に登録を試行
				if (milleniumValue == DEF_GETINTVALUE_FAIL)
				{
					// その1
					try
					{
						// 数字型レジストリへの保存値定義
						setInt32Value(
						  DEF_REGNAME_PREVIEW_LOCATION_Y,
						  0);
						// Follows the stored 0.
						milleniumValue = 0;

					}
					catch (Exception e)
					{
						// A failure leaves Y at the sentinel even if X was read successfully.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored without checks.
				setInt32Value(DEF_REGNAME_PREVIEW_LOCATION_Y, value);
			}
		}

		/// <summary>プレビュー表示OCRカメラ起動時　起動待機時間</summary>
		public static int DEF_TIMER_FOR_START_OCR_CAMERA_WAIT
		{
			// The startup wait defaults to 0 here, unlike the 1000 used by the delay properties
			// above.
			get
			{
				// 数字型のデフォルト値定義
				int milleniumValue = getInt32Value(
				  DEF_REGNAME_TIMER_FOR_START_OCR_CAMERA_WAIT);

				// 取得不可の場合に登録を試行
				if (milleniumValue == DEF_GETINTVALUE_FAIL)
				{
					// その1
					try
					{
						// 数字型レジストリへの保存値定義
						setInt32Value(
						  DEF_REGNAME_TIMER_FOR_START_OCR_CAMERA_WAIT,
						  0);
						// Matches the seeded 0.
						milleniumValue = 0;

					}
					catch (Exception e)
					{
						// Swallowed at Warn level.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setInt32Value(DEF_REGNAME_TIMER_FOR_START_OCR_CAMERA_WAIT, value);
			}
		}

		/// <summary>カレントディレクトリーのパス</summary>
		public static string DEF_CURRENT_DIRECTORY_PATH
		{
			// String path with a field default. Only null triggers seeding.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_CURRENT_DIRECTORY_PATH);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_CURRENT_DIRECTORY_PATH,
						  _DEF_CURRENT_DIRECTORY_PATH);
						// Reached after a successful store of _DEF_CURRENT_DIRECTORY_PATH.
						milleniumValue = _DEF_CURRENT_DIRECTORY_PATH;

					}
					catch (Exception e)
					{
						// Leaves the result null on failure.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored as given.
				setStringValue(DEF_REGNAME_CURRENT_DIRECTORY_PATH, value);
			}
		}

		/// <summary>フェイスマスクの補正値</summary>
		public static int DEF_FACE_MASK_CORRECTON_VALUE
		{
			// An integer whose default comes from the _DEF_FACE_MASK_CORRECTON_VALUE field, not
			// from a literal. Changing that field only affects installations where the key is
			// still missing.
			get
			{
				// 数字型のデフォルト値定義
				int milleniumValue = getInt32Value(
				  DEF_REGNAME_FACE_MASK_CORRECTON_VALUE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == DEF_GETINTVALUE_FAIL)
				{
					// その1
					try
					{
						// 数字型レジストリへの保存値定義
						setInt32Value(
						  DEF_REGNAME_FACE_MASK_CORRECTON_VALUE,
						  _DEF_FACE_MASK_CORRECTON_VALUE);
						// Follows the seeded field value.
						milleniumValue = _DEF_FACE_MASK_CORRECTON_VALUE;
					}
					catch (Exception e)
					{
						// Warn level, message only.
						ReaderLog.Warn(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// No range check on the correction value.
				setInt32Value(DEF_REGNAME_FACE_MASK_CORRECTON_VALUE, value);
			}
		}

		#region 12.5.5 保険資格確認依頼画面 画面タイトル REQ-133-006[M_保険証機能]
		/// <summary>
		/// The default literals here contain "\\n", which in C# source is a backslash followed by
		/// n. The stored and returned text holds those two characters, not a line break.
		/// </summary>
		public static string DEF_INSURER_INQUIRY_TITLE
		{
			get
			{
				// デフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INSURER_INQUIRY_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// Runs only when the read returned null.
					try
					{
						// レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_INSURER_INQUIRY_TITLE,
						  "保険資格の情報が\\n未登録のため利用登録\\nできませんでした");
						// This literal must stay identical to the one written just above. If only
						// one is edited, the first read returns a different text from later reads.
						milleniumValue = "保険資格の情報が\\n未登録のため利用登録\\nできませんでした";

					}
					catch (Exception e)
					{
						// Logged at Info; the title is then null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Replaces the stored title text.
				setStringValue(DEF_REGNAME_INSURER_INQUIRY_TITLE, value);
			}
		}

		/// <summary>
		/// Shares its default text with the MNP and NWS navigation messages, but each has its own
		/// key, so changing one store entry leaves the others as they are.
		/// </summary>
		public static string DEF_INSURER_INQUIRY_NAVIGATION_ERROR_MESSAGE
		{
			get
			{
				// デフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INSURER_INQUIRY_NAVIGATION_ERROR_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					try
					{
						// レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_INSURER_INQUIRY_NAVIGATION_ERROR_MESSAGE,
						  "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
						// Identical to the literal passed to setStringValue.
						milleniumValue = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";

					}
					catch (Exception e)
					{
						// Swallowed; returns null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_INSURER_INQUIRY_NAVIGATION_ERROR_MESSAGE, value);
			}
		}

		/// <summary>
		/// This default has no "\\n" sequences; it is one line of text.
		/// </summary>
		public static string DEF_INSURER_INQUIRY_MESSAGE
		{
			get
			{
				// デフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INSURER_INQUIRY_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					try
					{
						// レジストリへの保存値定義
						setStringValue(
						DEF_REGNAME_INSURER_INQUIRY_MESSAGE,
						"お勤め先、又はお住まいの市区町村へお問い合わせください。");
						// Must match the written literal.
						milleniumValue = "お勤め先、又はお住まいの市区町村へお問い合わせください。";

					}
					catch (Exception e)
					{
						// Info log; the getter returns null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stores the message unchanged.
				setStringValue(DEF_REGNAME_INSURER_INQUIRY_MESSAGE, value);
			}
		}
		#endregion 12.5.5 保険資格確認依頼画面 画面タイトル REQ-133-006[M_保険証機能]

		#region 12.5.7 保険資格確認依頼画面(NWS) 画面タイトル REQ-168-001[M_NWS対応]
		/// <summary>
		/// The NWS title uses the same default text as DEF_INSURER_INQUIRY_TITLE but a separate
		/// key, so the two can diverge once either is set.
		/// </summary>
		public static string DEF_INSURER_INQUIRY_NWS_TITLE
		{
			get
			{
				// デフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INSURER_INQUIRY_NWS_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					try
					{
						// レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_INSURER_INQUIRY_NWS_TITLE,
						  "保険資格の情報が\\n未登録のため利用登録\\nできませんでした");
						// Equal to the seeded literal.
						milleniumValue = "保険資格の情報が\\n未登録のため利用登録\\nできませんでした";

					}
					catch (Exception e)
					{
						// On failure null is returned.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Writes only the NWS key.
				setStringValue(DEF_REGNAME_INSURER_INQUIRY_NWS_TITLE, value);
			}
		}

		/// <summary>
		/// Same default as the other navigation error messages, under the NWS key.
		/// </summary>
		public static string DEF_INSURER_INQUIRY_NWS_NAVIGATION_ERROR_MESSAGE
		{
			get
			{
				// デフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INSURER_INQUIRY_NWS_NAVIGATION_ERROR_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					try
					{
						// レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_INSURER_INQUIRY_NWS_NAVIGATION_ERROR_MESSAGE,
						  "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
						// Follows the stored literal.
						milleniumValue = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";

					}
					catch (Exception e)
					{
						// Info log, message only.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_INSURER_INQUIRY_NWS_NAVIGATION_ERROR_MESSAGE, value);
			}
		}

		/// <summary>
		/// Single-line default shared in text with DEF_INSURER_INQUIRY_MESSAGE.
		/// </summary>
		public static string DEF_INSURER_INQUIRY_NWS_MESSAGE
		{
			get
			{
				// デフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INSURER_INQUIRY_NWS_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					try
					{
						// レジストリへの保存値定義
						setStringValue(
						DEF_REGNAME_INSURER_INQUIRY_NWS_MESSAGE,
						"お勤め先、又はお住まいの市区町村へお問い合わせください。");
						// Set after the write succeeds.
						milleniumValue = "お勤め先、又はお住まいの市区町村へお問い合わせください。";

					}
					catch (Exception e)
					{
						// Returns null after this log.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored as given.
				setStringValue(DEF_REGNAME_INSURER_INQUIRY_NWS_MESSAGE, value);
			}
		}
		#endregion 12.5.7 保険資格確認依頼画面(NWS) 画面タイトル REQ-168-001[M_NWS対応]

		#region 12.6.4　利用登録MNP失敗画面 画面タイトル
		/// <summary>
		/// Title text with its default taken from the _DEF_MNP_MAINTENANCE_TITLE field.
		/// </summary>
		public static string DEF_MNP_MAINTENANCE_TITLE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_MNP_MAINTENANCE_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_MNP_MAINTENANCE_TITLE,
						  _DEF_MNP_MAINTENANCE_TITLE);
						// Follows the seeded field.
						milleniumValue = _DEF_MNP_MAINTENANCE_TITLE;

					}
					catch (Exception e)
					{
						// Info log; null is returned.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_MNP_MAINTENANCE_TITLE, value);
			}
		}
		#endregion 12.6.4　利用登録MNP失敗画面 画面タイトル

		#region 12.6.4　利用登録MNP失敗画面 ナビゲーション時のエラーメッセージ
		/// <summary>
		/// Navigation message with an inline literal default that contains "\\n" pairs.
		/// </summary>
		public static string DEF_MNP_MAINTENANCE_NAVIGATION_ERROR_MESSAGE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_MNP_MAINTENANCE_NAVIGATION_ERROR_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_MNP_MAINTENANCE_NAVIGATION_ERROR_MESSAGE,
						  "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。");
						// Must match the literal written above.
						milleniumValue = "マイナンバーカードを取り出\\nし、受付窓口までお越しくださ\\nい。";

					}
					catch (Exception e)
					{
						// Swallowed at Info level.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Replaces the stored message.
				setStringValue(DEF_REGNAME_MNP_MAINTENANCE_NAVIGATION_ERROR_MESSAGE, value);
			}
		}
		#endregion 12.6.4　利用登録MNP失敗画面 ナビゲーション時のエラーメッセージ

		#region 12.3.7　本人確認書類撮影エラー画面 エラーコード017
		/// <summary>
		/// 12.3.7　本人確認書類撮影エラー画面 エラーコード017
		/// </summary>
		public static string DEF_ERRMSG_017
		{
			// Error text whose default comes from _DEF_ERRMSG_017. Only null triggers seeding.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_ERRMSG_017);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_ERRMSG_017,
						  _DEF_ERRMSG_017);
						// Reached only after a successful write.
						milleniumValue = _DEF_ERRMSG_017;

					}
					catch (Exception e)
					{
						// Leaves the message null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored as given.
				setStringValue(DEF_REGNAME_ERRMSG_017, value);
			}
		}
		#endregion 12.3.7　本人確認書類撮影エラー画面 エラーコード017

		#region 12.3.7　本人確認書類撮影エラー画面 エラーコード018
		/// <summary>
		/// 12.3.7　本人確認書類撮影エラー画面 エラーコード018
		/// </summary>
		public static string DEF_ERRMSG_018
		{
			// Same as the 017 message, with its own key and field.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_ERRMSG_018);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_ERRMSG_018,
						  _DEF_ERRMSG_018);
						// Follows the stored field default.
						milleniumValue = _DEF_ERRMSG_018;

					}
					catch (Exception e)
					{
						// Info log, message only.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_ERRMSG_018, value);
			}
		}
		#endregion 12.3.7　本人確認書類撮影エラー画面 エラーコード018

		#region 12.4.86　画面下道案内　規定時間規定回数処理タイムアウトエラー発生時
		/// <summary>
		/// 12.4.86　画面下道案内　規定時間規定回数処理タイムアウトエラー発生時
		/// </summary>
		public static string DEF_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG
		{
			// Timeout navigation text; a null read seeds the field default.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG,
						  _DEF_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG);
						// The default comes from _DEF_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG.
						// The property, key and field share the same spelling and have to be kept
						// in step when renamed.
						milleniumValue = _DEF_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG;

					}
					catch (Exception e)
					{
						// Swallowed; the getter then returns null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Writes the timeout text directly.
				setStringValue(DEF_REGNAME_CONNECTION_PROCESS_TIMEOUT_NAVIGATION_ERRMSG, value);
			}
		}
		#endregion

		#region 12.4.183.2.　プレビューカメラ表示サイズ (DEF_PREVIEW_WIDTH_SIZE) 縦横逆対応
		//----------------------------------------
		/// <summary>
		/// 12.4.183.2.　プレビューカメラ表示サイズ (DEF_PREVIEW_WIDTH_SIZE) 縦横逆対応
		/// </summary>
		//----------------------------------------
		public static int DEF_PREVIEW_WIDTH_SIZE
		{
			// The width defaults to 1080 and the height to 1920. They are seeded independently, so
			// each falls back on its own when its key is missing.
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_PREVIEW_WIDTH_SIZE);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_PREVIEW_WIDTH_SIZE, 1080);
						// Follows the stored 1080.
						farmaValue = 1080;
					}
					catch (Exception e)
					{
						// Warn level; the width is then the sentinel.
						ReaderLog.Warn(e.Message);
					}
				}
				return farmaValue;
			}
			set
			{
				// No check against the height value.
				Configure.setInt32Value(DEF_REGNAME_PREVIEW_WIDTH_SIZE, value);
			}
		}
		#endregion

		#region 12.4.183.3.　プレビューカメラ表示サイズ (DEF_PREVIEW_HEIGHT_SIZE) 縦横逆対応
		//----------------------------------------
		/// <summary>
		/// 12.4.183.3.　プレビューカメラ表示サイズ (DEF_PREVIEW_HEIGHT_SIZE) 縦横逆対応
		/// </summary>
		//----------------------------------------
		public static int DEF_PREVIEW_HEIGHT_SIZE
		{
			// The height key defaults to 1920.
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_PREVIEW_HEIGHT_SIZE);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_PREVIEW_HEIGHT_SIZE, 1920);
						// Set only after a successful write.
						farmaValue = 1920;
					}
					catch (Exception e)
					{
						// On failure the height is the sentinel.
						ReaderLog.Warn(e.Message);
					}
				}
				return farmaValue;
			}
			set
			{
				// Stored as given.
				Configure.setInt32Value(DEF_REGNAME_PREVIEW_HEIGHT_SIZE, value);
			}
		}
		#endregion

		#region 12.4.188.2.　カメラ制御フレームレート
		//----------------------------------------
		/// <summary>
		/// 12.4.188.2.　カメラ制御フレームレート
		/// </summary>
		//----------------------------------------
		public static int DEF_FACECAMERA_FRAME_RATE
		{
			// The frame rate defaults to 60 when the read reports failure.
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_FACECAMERA_FRAME_RATE);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_FACECAMERA_FRAME_RATE, 60);
						// Follows the seeded 60.
						farmaValue = 60;
					}
					catch (Exception e)
					{
						// Warn level, message only.
						ReaderLog.Warn(e.Message);
					}
				}
				return farmaValue;
			}
			set
			{
				// Any integer is stored, including zero.
				Configure.setInt32Value(DEF_REGNAME_FACECAMERA_FRAME_RATE, value);
			}
		}
		#endregion

		#region 12.4.195.　保険証情報記録の処理
		//----------------------------------------
		/// <summary>
		/// 12.4.195.　保険証情報記録の処理
		/// </summary>
		//----------------------------------------
		public static int DEF_HEALTH_INSURANCE_CARD_REGISTRATION_SCROLL_OFFSET
		{
			// The scroll offset defaults to 300.
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_SCROLL_OFFSET);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_SCROLL_OFFSET, 300);
						// Follows the stored 300.
						farmaValue = 300;
					}
					catch (Exception e)
					{
						// Logs e.ToString(), which includes the exception type and stack trace,
						// not just the message that most getters here log.
						ReaderLog.Warn(e.ToString());
					}
				}
				return farmaValue;
			}
			set
			{
				// Unchecked write.
				Configure.setInt32Value(DEF_REGNAME_HEALTH_INSURANCE_CARD_REGISTRATION_SCROLL_OFFSET, value);
			}
		}
		#endregion

		#region 12.4.204 本人確認確認画面以外での顔認証カメラ不一致エラー発生時のエラー画面遷移先 エラーメッセージ
		//----------------------------------------
		/// <summary>
		/// 12.4.204 本人確認確認画面以外での顔認証カメラ不一致エラー発生時のエラー画面遷移先 エラーメッセージ
		/// </summary>
		//----------------------------------------
		public static string DEF_ERRMSG_FACE_CAMERA_UNMATCH
		{
			// Error text with a field default. It is also logged in full on failure.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_ERRMSG_FACE_CAMERA_UNMATCH);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_ERRMSG_FACE_CAMERA_UNMATCH,
						  _DEF_ERRMSG_FACE_CAMERA_UNMATCH);
						// Reached after setStringValue returns.
						milleniumValue = _DEF_ERRMSG_FACE_CAMERA_UNMATCH;

					}
					catch (Exception e)
					{
						// Full exception text at Warn level; the getter then returns null.
						ReaderLog.Warn(e.ToString());
					}
				}
				return milleniumValue;
			}
			set
			{
				// Replaces the stored text.
				setStringValue(DEF_REGNAME_ERRMSG_FACE_CAMERA_UNMATCH, value);
			}
		}
		#endregion

		#region 操作説明確認画面：操作要求チェック実施周期(ミリ秒単位)
		//----------------------------------------
		/// <summary>
		/// 操作説明確認画面：操作要求チェック実施周期(ミリ秒単位)
		/// </summary>
		//----------------------------------------
		public static int DEF_SUBWINDOW_LOCATION_CHECK_CYCLE
		{
			// The check cycle defaults to 50, seeded when the read reports failure.
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_SUBWINDOW_LOCATION_CHECK_CYCLE);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_SUBWINDOW_LOCATION_CHECK_CYCLE, 50);
						// Follows the stored 50.
						farmaValue = 50;
					}
					catch (Exception e)
					{
						// Warn level; returns the sentinel.
						ReaderLog.Warn(e.Message);
					}
				}
				return farmaValue;
			}
			set
			{
				// A zero or negative cycle is stored without complaint.
				Configure.setInt32Value(DEF_REGNAME_SUBWINDOW_LOCATION_CHECK_CYCLE, value);
			}
		}
		#endregion

		#region 操作説明確認画面：前面表示からの遷移を行うまでの待機時間(ミリ秒 単位)
		//----------------------------------------
		/// <summary>
		/// 操作説明確認画面：前面表示からの遷移を行うまでの待機時間(ミリ秒 単位)
		/// </summary>
		//----------------------------------------
		public static int DEF_SUBWINDOW_FOREGROUND_DELAY_TIME
		{
			// The foreground wait defaults to 500.
			get
			{
				int farmaValue = getInt32Value(DEF_REGNAME_SUBWINDOW_FOREGROUND_DELAY_TIME);
				if (farmaValue == Configure.DEF_GETINTVALUE_FAIL)
				{
					try
					{
						setInt32Value(DEF_REGNAME_SUBWINDOW_FOREGROUND_DELAY_TIME, 500);
						// Set after the write succeeds.
						farmaValue = 500;
					}
					catch (Exception e)
					{
						// Swallowed; the sentinel is returned.
						ReaderLog.Warn(e.Message);
					}
				}
				return farmaValue;
			}
			set
			{
				// Stored as given.
				Configure.setInt32Value(DEF_REGNAME_SUBWINDOW_FOREGROUND_DELAY_TIME, value);
			}
		}
		#endregion

		#region 12.9.13 過去情報確認画面 メッセージ
		/// <summary>
		/// 12.9.13 過去情報確認画面 メッセージ
		/// </summary>
		public static string DEF_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE
		{
			// Message text with its default from _DEF_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE,
						  _DEF_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE);
						// Follows the seeded field.
						milleniumValue = _DEF_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE;
					}
					catch (Exception e)
					{
						// Info log; null is returned.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_DIAGNOSIS_CONSENT_CONFIRMATION_MESSAGE, value);
			}
		}
		#endregion 12.9.13 過去情報確認画面 メッセージ


		#region 12.9.13 過去情報確認画面 画面タイトル
		/// <summary>
		/// 12.9.13 過去情報確認画面 画面タイトル
		/// </summary>
		public static string DEF_DIAGNOSIS_CONSENT_CONFIRMATION_TITLE
		{
			// The title default is an inline literal containing one "\\n" pair.
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_DIAGNOSIS_CONSENT_CONFIRMATION_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_DIAGNOSIS_CONSENT_CONFIRMATION_TITLE,
						  "過去の情報を\\n利用いたします");
						// Must equal the literal written above.
						milleniumValue = "過去の情報を\\n利用いたします";
					}
					catch (Exception e)
					{
						// On failure the title is null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Replaces the stored title.
				setStringValue(DEF_REGNAME_DIAGNOSIS_CONSENT_CONFIRMATION_TITLE, value);
			}
		}
		#endregion 12.9.13 過去情報確認画面 画面タイトル


		#region 発行日時確認画面 メッセージ
		/// <summary>
		/// Message read by key, with a field default when the read returns null.
		/// </summary>
		public static string DEF_ISSUANCE_FORM_MESSAGE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_ISSUANCE_FORM_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_ISSUANCE_FORM_MESSAGE,
						  _DEF_ISSUANCE_FORM_MESSAGE);
						// Reached only on a successful store.
						milleniumValue = _DEF_ISSUANCE_FORM_MESSAGE;

					}
					catch (Exception e)
					{
						// Info log, message only.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored as given.
				setStringValue(DEF_REGNAME_ISSUANCE_FORM_MESSAGE, value);
			}
		}
		#endregion 発行日時確認画面 メッセージ


		#region 発行日時確認画面 画面タイトル
		/// <summary>
		/// Title read by key, with a field default.
		/// </summary>
		public static string DEF_ISSUANCE_FORM_TITLE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_ISSUANCE_FORM_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_ISSUANCE_FORM_TITLE,
						  _DEF_ISSUANCE_FORM_TITLE);
						// Follows the stored field.
						milleniumValue = _DEF_ISSUANCE_FORM_TITLE;

					}
					catch (Exception e)
					{
						// Swallowed; returns null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_ISSUANCE_FORM_TITLE, value);
			}
		}
		#endregion 発行日時確認画面 画面タイトル


		#region 処方箋種類確認画面 メッセージ
		/// <summary>
		/// Message text; a null read seeds _DEF_KIND_OF_FORM_MESSAGE.
		/// </summary>
		public static string DEF_KIND_OF_FORM_MESSAGE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_KIND_OF_FORM_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_KIND_OF_FORM_MESSAGE,
						  _DEF_KIND_OF_FORM_MESSAGE);
						// Set after setStringValue succeeds.
						milleniumValue = _DEF_KIND_OF_FORM_MESSAGE;

					}
					catch (Exception e)
					{
						// Leaves the result null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Replaces the stored message.
				setStringValue(DEF_REGNAME_KIND_OF_FORM_MESSAGE, value);
			}
		}
		#endregion 処方箋種類確認画面 メッセージ


		#region 処方箋種類確認画面 画面タイトル
		/// <summary>
		/// Title text with a field default.
		/// </summary>
		public static string DEF_KIND_OF_FORM_TITLE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_KIND_OF_FORM_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_KIND_OF_FORM_TITLE,
						  _DEF_KIND_OF_FORM_TITLE);
						// Follows the seeded field.
						milleniumValue = _DEF_KIND_OF_FORM_TITLE;

					}
					catch (Exception e)
					{
						// Info log; null is returned.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored as given.
				setStringValue(DEF_REGNAME_KIND_OF_FORM_TITLE, value);
			}
		}
		#endregion 処方箋種類確認画面 画面タイトル


		#region 体ストネームスッ反確認画面 メッセージ
		/// <summary>
		/// Message read by key, with _DEF_SELECT_PRESCRIPTION_MESSAGE as the fallback.
		/// </summary>
		public static string DEF_SELECT_PRESCRIPTION_MESSAGE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_SELECT_PRESCRIPTION_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_SELECT_PRESCRIPTION_MESSAGE,
						  _DEF_SELECT_PRESCRIPTION_MESSAGE);
						// Reached only after a successful write.
						milleniumValue = _DEF_SELECT_PRESCRIPTION_MESSAGE;

					}
					catch (Exception e)
					{
						// Swallowed at Info level.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Unchecked write.
				setStringValue(DEF_REGNAME_SELECT_PRESCRIPTION_MESSAGE, value);
			}
		}
		#endregion 体ストネームスッ反確認画面 メッセージ


		#region 体ストネームスッ反確認画面 画面タイトル
		/// <summary>
		/// Title text; a null read seeds the field default.
		/// </summary>
		public static string DEF_SELECT_PRESCRIPTION_TITLE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_SELECT_PRESCRIPTION_TITLE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_SELECT_PRESCRIPTION_TITLE,
						  _DEF_SELECT_PRESCRIPTION_TITLE);
						// Follows the stored default.
						milleniumValue = _DEF_SELECT_PRESCRIPTION_TITLE;

					}
					catch (Exception e)
					{
						// Returns null after logging.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Replaces the stored title.
				setStringValue(DEF_REGNAME_SELECT_PRESCRIPTION_TITLE, value);
			}
		}
		#endregion 体ストネームスッ反確認画面 画面タイトル


		#region 個別反選択画面 メッセージ
		/// <summary>
		/// Message with its default taken from _DEF_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE.
		/// </summary>
		public static string DEF_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE,
						  _DEF_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE);
						// Set after the write returns.
						milleniumValue = _DEF_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE;

					}
					catch (Exception e)
					{
						// Info log, message only.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Stored as given.
				setStringValue(DEF_REGNAME_INDIVIDUAL_SELECT_PRESCRIPTION_MESSAGE, value);
			}
		}
		#endregion 個別反選択画面 メッセージ


		#region 処方箋有効期限切れ警告画面 メッセージ
		/// <summary>
		/// The last string setting here. It follows the same null check, seeding from
		/// _DEF_PRESCRIPTION_EXPIRED_MESSAGE.
		/// </summary>
		public static string DEF_PRESCRIPTION_EXPIRED_MESSAGE
		{
			get
			{
				// 文字型のデフォルト値定義
				string milleniumValue = getStringValue(
				  DEF_REGNAME_PRESCRIPTION_EXPIRED_MESSAGE);

				// 取得不可の場合に登録を試行
				if (milleniumValue == null)
				{
					// その1
					try
					{
						// 文字型レジストリへの保存値定義
						setStringValue(
						  DEF_REGNAME_PRESCRIPTION_EXPIRED_MESSAGE,
						  _DEF_PRESCRIPTION_EXPIRED_MESSAGE);
						// Follows the seeded field.
						milleniumValue = _DEF_PRESCRIPTION_EXPIRED_MESSAGE;

					}
					catch (Exception e)
					{
						// Swallowed; the getter returns null.
						ReaderLog.Info(e.Message);
					}
				}
				return milleniumValue;
			}
			set
			{
				// Writes the text with no check and no catch.
				setStringValue(DEF_REGNAME_PRESCRIPTION_EXPIRED_MESSAGE, value);
			}
		}
		#endregion 処方箋有効期限切れ警告画面 メッセージ
		#endregion
	}
}
