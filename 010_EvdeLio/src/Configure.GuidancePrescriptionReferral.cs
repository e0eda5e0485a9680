/*
 * Holds guidance message texts as static string properties of Configure, each backed by one stored
 * entry named by its DEF_REGNAME_ key. Every getter reads its entry through getStringValue. When
 * that returns null, the getter writes the matching _DEF_ default through setStringValue and
 * returns it, so the first read seeds the store. If that write throws, the exception message goes
 * to ReaderLog.Info and the getter returns null. Every setter passes its value to setStringValue
 * with no catch, and many messages come as a standard property plus an SP-suffixed one for the
 * 障害認定 case.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows.Forms;

using EvdeLio;

namespace EvdeLio
{
	//レジストリ情報を管理する
	//保存しておくことや、あらかじめ予測できないので、設定項目ごとにレジストリに保存する
	public partial class Configure
	{
		#region メッセージ
		#region 処方選択案内メッセージ
		/// <summary>
		/// Unlike most SP-suffixed properties here, this one has no standard counterpart. Its
		/// region title matches the one over DEF_SELECTPRESCRIPTION_GUIDANCE, but the two read
		/// different keys and so hold separate texts.
		/// </summary>
		public static string DEF_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE
		{
			get
			{
				// getStringValue is called outside the try block, so an exception raised while
				// reading propagates to the caller instead of being logged.
				string sValue = getStringValue(DEF_REGNAME_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE);
				// Only null triggers the default. A stored empty string is returned as it is, and
				// the default is not written over it.
				if (sValue == null)
				{
					// sValue is assigned only after setStringValue returns. A failed write
					// therefore leaves it null, and the getter returns null rather than the
					// default text. Example: an absent entry plus a throwing write gives one
					// ReaderLog.Info entry and a null result.
					try { setStringValue(DEF_REGNAME_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE, _DEF_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE); sValue = _DEF_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				// Null is the only result that signals the failed seeding path, so code that
				// formats or displays this text has to tolerate it.
				return sValue;
			}
			set
			{
				// There is no try here, so any exception from setStringValue reaches the code that
				// assigns the property. The getter's seeding write, by contrast, is caught.
				setStringValue(DEF_REGNAME_SELECTKINDOFPRESCRIPTIONSP_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択案内メッセージ
		/// <summary>
		/// This is the standard individual selection text. DEF_SUBMISSIONSELECTIONSP_GUIDANCE below
		/// is its 障害認定 pair, and the two use separate keys so each can be changed on its own.
		/// </summary>
		public static string DEF_SUBMISSIONSELECTION_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SUBMISSIONSELECTION_GUIDANCE);
				if (sValue == null)
				{
					// Once this write succeeds, later reads find the stored text, provided
					// getStringValue returns what setStringValue wrote. After that, editing
					// _DEF_SUBMISSIONSELECTION_GUIDANCE no longer changes what an already seeded
					// store returns.
					try { setStringValue(DEF_REGNAME_SUBMISSIONSELECTION_GUIDANCE, _DEF_SUBMISSIONSELECTION_GUIDANCE); sValue = _DEF_SUBMISSIONSELECTION_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SUBMISSIONSELECTION_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択案内メッセージ(障害認定)
		/// <summary>
		/// This follows the same read, seed and return sequence as the standard message above,
		/// keyed by DEF_REGNAME_SUBMISSIONSELECTIONSP_GUIDANCE.
		/// </summary>
		public static string DEF_SUBMISSIONSELECTIONSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SUBMISSIONSELECTIONSP_GUIDANCE);
				if (sValue == null)
				{
					// If two callers both find the entry absent, both write the same _DEF_ text.
					// Neither can leave a different value behind through this path.
					try { setStringValue(DEF_REGNAME_SUBMISSIONSELECTIONSP_GUIDANCE, _DEF_SUBMISSIONSELECTIONSP_GUIDANCE); sValue = _DEF_SUBMISSIONSELECTIONSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SUBMISSIONSELECTIONSP_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択案内メッセージ
		/// <summary>
		/// This is the standard form paired with DEF_SELECTPRESCRIPTIONSP_GUIDANCE. Each block
		/// names its key three times and its default twice, so a copied block needs every one of
		/// those references renamed together.
		/// </summary>
		public static string DEF_SELECTPRESCRIPTION_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTPRESCRIPTION_GUIDANCE);
				if (sValue == null)
				{
					// The default is written before it is returned. From then on the stored entry,
					// not the constant, is what every later read and every setter edit works on.
					try { setStringValue(DEF_REGNAME_SELECTPRESCRIPTION_GUIDANCE, _DEF_SELECTPRESCRIPTION_GUIDANCE); sValue = _DEF_SELECTPRESCRIPTION_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTPRESCRIPTION_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択案内メッセージ(障害認定)
		/// <summary>
		/// This is the 障害認定 variant of the prescription selection text above, with its own key and
		/// default.
		/// </summary>
		public static string DEF_SELECTPRESCRIPTIONSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTPRESCRIPTIONSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTPRESCRIPTIONSP_GUIDANCE, _DEF_SELECTPRESCRIPTIONSP_GUIDANCE); sValue = _DEF_SELECTPRESCRIPTIONSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTPRESCRIPTIONSP_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元42・461案内メッセージ)
		/// <summary>
		/// This is the first-display individual selection text.
		/// DEF_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE holds the text its region title marks for
		/// the second and later displays.
		/// </summary>
		public static string DEF_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE);
				if (sValue == null)
				{
					// The catch takes any Exception from setStringValue and logs only its Message,
					// so the stack trace is not recorded.
					try { setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE, _DEF_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE); sValue = _DEF_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION1_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元入力（障害認定）・46メッセージ)
		/// <summary>
		/// This is the SP pair of the first-display individual selection text, stored under its own
		/// key.
		/// </summary>
		public static string DEF_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE, _DEF_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE); sValue = _DEF_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION1SP_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元46・461案内メッセージ*2回目以降の表示)
		/// <summary>
		/// This is the text for repeat displays of individual selection. Choosing between it and
		/// the first-display property is left to the code that reads them.
		/// </summary>
		public static string DEF_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE, _DEF_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE); sValue = _DEF_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION2_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元入力先障害認定46案内メッセージ*2回目以降の表示)
		/// <summary>
		/// This is the SP pair of the repeat-display text. It is seeded independently, so one of
		/// the two can exist in the store while the other does not.
		/// </summary>
		public static string DEF_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE, _DEF_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE); sValue = _DEF_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_INDIVIDUALSELECTIONPRESCRIPTION2SP_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元42・461案内メッセージ【使用期限切れ】)
		/// <summary>
		/// This is the expired-use individual selection text, paired with
		/// DEF_PRESCRIPTIONEXPIREDSP_GUIDANCE.
		/// </summary>
		public static string DEF_PRESCRIPTIONEXPIRED_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_PRESCRIPTIONEXPIRED_GUIDANCE);
				if (sValue == null)
				{
					// A throwing write leaves the entry absent. Each later read therefore tries
					// the write again and logs once more for every failure.
					try { setStringValue(DEF_REGNAME_PRESCRIPTIONEXPIRED_GUIDANCE, _DEF_PRESCRIPTIONEXPIRED_GUIDANCE); sValue = _DEF_PRESCRIPTIONEXPIRED_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_PRESCRIPTIONEXPIRED_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元入力先障害認定42・461案内メッセージ【使用期限切れ】)
		/// <summary>
		/// This is the SP pair of the expired-use text, following the same sequence with its own
		/// key.
		/// </summary>
		public static string DEF_PRESCRIPTIONEXPIREDSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_PRESCRIPTIONEXPIREDSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_PRESCRIPTIONEXPIREDSP_GUIDANCE, _DEF_PRESCRIPTIONEXPIREDSP_GUIDANCE); sValue = _DEF_PRESCRIPTIONEXPIREDSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_PRESCRIPTIONEXPIREDSP_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元44・461案内メッセージ【リフィル対象外】)
		/// <summary>
		/// This is the refill-not-supported individual selection text, paired with the SP property
		/// that follows.
		/// </summary>
		public static string DEF_REFILLNOSUPPORTED_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_REFILLNOSUPPORTED_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_REFILLNOSUPPORTED_GUIDANCE, _DEF_REFILLNOSUPPORTED_GUIDANCE); sValue = _DEF_REFILLNOSUPPORTED_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				// An assigned value replaces the stored text. As long as getStringValue then
				// returns it as non-null, reads return it and the default is not consulted again.
				setStringValue(DEF_REGNAME_REFILLNOSUPPORTED_GUIDANCE, value);
			}
		}
		#endregion
		#region 個別選択(確認元入力先障害認定44・461案内メッセージ【リフィル対象外】)
		/// <summary>
		/// This is the SP pair of the refill-not-supported text.
		/// </summary>
		public static string DEF_REFILLNOSUPPORTEDSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_REFILLNOSUPPORTEDSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_REFILLNOSUPPORTEDSP_GUIDANCE, _DEF_REFILLNOSUPPORTEDSP_GUIDANCE); sValue = _DEF_REFILLNOSUPPORTEDSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_REFILLNOSUPPORTEDSP_GUIDANCE, value);
			}
		}
		#endregion
		#region 同意確認(包括同意)案内メッセージ
		/// <summary>
		/// This is the inclusive-consent text. The inherited-consent properties further down use
		/// the same pattern under their own keys.
		/// </summary>
		public static string DEF_CONSENTINCLUSIVE_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTINCLUSIVE_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTINCLUSIVE_GUIDANCE, _DEF_CONSENTINCLUSIVE_GUIDANCE); sValue = _DEF_CONSENTINCLUSIVE_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTINCLUSIVE_GUIDANCE, value);
			}
		}
		#endregion
		#region 同意確認(包括同意)案内メッセージ(障害認定)
		/// <summary>
		/// This is the SP pair of the inclusive-consent text.
		/// </summary>
		public static string DEF_CONSENTINCLUSIVESP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTINCLUSIVESP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTINCLUSIVESP_GUIDANCE, _DEF_CONSENTINCLUSIVESP_GUIDANCE); sValue = _DEF_CONSENTINCLUSIVESP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTINCLUSIVESP_GUIDANCE, value);
			}
		}
		#endregion
		#region 同意確認(継承)案内メッセージ
		/// <summary>
		/// This is the inherited-consent text, stored separately from the inclusive-consent one, so
		/// changing one leaves the other untouched.
		/// </summary>
		public static string DEF_CONSENTINHERITANCE_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTINHERITANCE_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTINHERITANCE_GUIDANCE, _DEF_CONSENTINHERITANCE_GUIDANCE); sValue = _DEF_CONSENTINHERITANCE_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTINHERITANCE_GUIDANCE, value);
			}
		}
		#endregion
		#region 同意確認(継承)案内メッセージ(障害認定)
		/// <summary>
		/// This is the SP pair of the inherited-consent text.
		/// </summary>
		public static string DEF_CONSENTINHERITANCESP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTINHERITANCESP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTINHERITANCESP_GUIDANCE, _DEF_CONSENTINHERITANCESP_GUIDANCE); sValue = _DEF_CONSENTINHERITANCESP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTINHERITANCESP_GUIDANCE, value);
			}
		}
		#endregion

		#region 処方選択確認
		#region 処方選択確認_患者選択レセプト情報と先頭レセプトの提出先医療機関が異なる場合
		/// <summary>
		/// 処方選択確認画面
		/// 患者選択レセプト情報と先頭レセプトの提出先医療機関が異なる場合
		/// </summary>
		public static string DEF_SELECTIONREFERRAL1_GUIDANCE
		{
			// This reads the text for differing submission destinations. If getStringValue returns
			// null, it seeds the store from _DEF_SELECTIONREFERRAL1_GUIDANCE before returning.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL1_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL1_GUIDANCE, _DEF_SELECTIONREFERRAL1_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL1_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL1_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_患者選択レセプト情報と先頭レセプトの提出先医療機関が異なる場合_障害認定
		/// <summary>
		/// 処方選択確認画面
		/// 患者選択レセプト情報と先頭レセプトの提出先医療機関が異なる場合_障害認定
		/// </summary>
		public static string DEF_SELECTIONREFERRAL1SP_GUIDANCE
		{
			// This is the SP counterpart of the differing-destination text. It uses its own key,
			// so the two can hold different wording.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL1SP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL1SP_GUIDANCE, _DEF_SELECTIONREFERRAL1SP_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL1SP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL1SP_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_患者選択レセプト情報と処方選択の処方情報が異なる場合
		/// <summary>
		/// 処方選択確認画面
		/// 患者選択レセプト情報と処方選択の処方情報が異なる場合
		/// </summary>
		public static string DEF_SELECTIONREFERRAL2_GUIDANCE
		{
			// This reads the text for a mismatch between the receipt data and the selected
			// prescription data, seeding it when absent.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL2_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL2_GUIDANCE, _DEF_SELECTIONREFERRAL2_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL2_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL2_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_患者選択レセプト情報と処方選択の処方情報が異なる場合_障害認定
		/// <summary>
		/// 処方選択確認画面
		/// 患者選択レセプト情報と処方選択の処方情報が異なる場合_障害認定
		/// </summary>
		public static string DEF_SELECTIONREFERRAL2SP_GUIDANCE
		{
			// This is the SP counterpart of the mismatch text. On a failed seeding write it
			// returns null, just as the standard one does.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL2SP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL2SP_GUIDANCE, _DEF_SELECTIONREFERRAL2SP_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL2SP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL2SP_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_対象外の処方が含まれている場合
		/// <summary>
		/// 処方選択確認画面
		/// 対象外の処方が含まれている場合
		/// </summary>
		public static string DEF_SELECTIONREFERRAL3_GUIDANCE
		{
			// This reads the text for selections that include excluded prescriptions, seeding it
			// when absent.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL3_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL3_GUIDANCE, _DEF_SELECTIONREFERRAL3_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL3_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL3_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_対象外の処方が含まれている場合_障害認定
		/// <summary>
		/// 処方選択確認画面
		/// 対象外の処方が含まれている場合_障害認定
		/// </summary>
		public static string DEF_SELECTIONREFERRAL3SP_GUIDANCE
		{
			// This is the SP counterpart of the excluded-prescription text.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL3SP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL3SP_GUIDANCE, _DEF_SELECTIONREFERRAL3SP_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL3SP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL3SP_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_処方選択リストにチェック無し
		/// <summary>
		/// 処方選択確認
		/// 処方選択リストにチェック無し
		/// </summary>
		public static string DEF_SELECTIONREFERRAL4_GUIDANCE
		{
			// This reads the text for when nothing in the selection list is checked. Its summary
			// omits the word 画面 that the neighbouring summaries use, but the code behaves the
			// same.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL4_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL4_GUIDANCE, _DEF_SELECTIONREFERRAL4_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL4_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL4_GUIDANCE, value);
			}
		}
		#endregion
		#region 処方選択確認_処方選択リストにチェック無し_障害認定
		/// <summary>
		/// 処方選択確認画面
		/// 処方選択リストにチェック無し_障害認定
		/// </summary>
		public static string DEF_SELECTIONREFERRAL4SP_GUIDANCE
		{
			// This is the SP counterpart of the nothing-checked text.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_SELECTIONREFERRAL4SP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_SELECTIONREFERRAL4SP_GUIDANCE, _DEF_SELECTIONREFERRAL4SP_GUIDANCE); sValue = _DEF_SELECTIONREFERRAL4SP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_SELECTIONREFERRAL4SP_GUIDANCE, value);
			}
		}
		#endregion
		#endregion

		#region 情報提供届出確認
		#region 情報提供届出案内メッセージ
		/// <summary>
		/// The lower-case f inside CONfIRMATION is part of the identifier. Because C# is
		/// case-sensitive, the key and default must be written with it exactly.
		/// </summary>
		public static string DEF_CONSENTINFORMATIONCONfIRMATION_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTINFORMATIONCONfIRMATION_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTINFORMATIONCONfIRMATION_GUIDANCE, _DEF_CONSENTINFORMATIONCONfIRMATION_GUIDANCE); sValue = _DEF_CONSENTINFORMATIONCONfIRMATION_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTINFORMATIONCONfIRMATION_GUIDANCE, value);
			}
		}
		#endregion
		#region 情報提供(障害認定)案内メッセージ
		/// <summary>
		/// This is the SP pair of the information-provision text, spelled with the same lower-case
		/// f.
		/// </summary>
		public static string DEF_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE, _DEF_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE); sValue = _DEF_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTINFORMATIONCONfIRMATIONSP_GUIDANCE, value);
			}
		}
		#endregion

		#region 手術情報への同意確認
		#region 手術情報への同意確認案内メッセージ
		/// <summary>
		/// This reads the surgery-information consent text, seeding it from its default when
		/// absent.
		/// </summary>
		public static string DEF_CONSENTOPERATIONINFORMATIONS_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTOPERATIONINFORMATIONS_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTOPERATIONINFORMATIONS_GUIDANCE, _DEF_CONSENTOPERATIONINFORMATIONS_GUIDANCE); sValue = _DEF_CONSENTOPERATIONINFORMATIONS_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTOPERATIONINFORMATIONS_GUIDANCE, value);
			}
		}
		#endregion

		#region 手術情報への同意確認案内メッセージ(障害認定)

		/// <summary>
		/// This is the SP pair of the surgery-information consent text.
		/// </summary>
		public static string DEF_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE, _DEF_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE); sValue = _DEF_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTOPERATIONINFORMATIONSSP_GUIDANCE, value);
			}
		}
		#endregion
		#endregion

		#region 傷病情報・薬剤アレルギー情報への同意確認

		#region 傷病情報・薬剤アレルギー情報への同意確認 ガイダンス
		/// <summary>
		/// This reads the diagnosis and drug-allergy consent text, seeding it from its default when
		/// absent.
		/// </summary>
		public static string DEF_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE, _DEF_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE); sValue = _DEF_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTDIAGNOSISINFORMATIONS_GUIDANCE, value);
			}
		}
		#endregion

		#region 傷病情報・薬剤アレルギー情報への同意確認 ガイダンス(障害認定)

		/// <summary>
		/// This is the SP pair of the diagnosis and drug-allergy consent text.
		/// </summary>
		public static string DEF_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE
		{
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE, _DEF_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE); sValue = _DEF_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONSENTDIAGNOSISINFORMATIONSSP_GUIDANCE, value);
			}
		}
		#endregion
		#endregion

		#region 保険医療機関確認

		#region 保険医療機関確認_標準
		/// <summary>
		/// 保険医療機関確認画面
		/// </summary>
		public static string DEF_CONFIRMCOMPLETE_GUIDANCE
		{
			// This reads the standard medical institution confirmation text.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONFIRMCOMPLETE_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONFIRMCOMPLETE_GUIDANCE, _DEF_CONFIRMCOMPLETE_GUIDANCE); sValue = _DEF_CONFIRMCOMPLETE_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONFIRMCOMPLETE_GUIDANCE, value);
			}
		}
		#endregion
		#region 保険医療機関確認_障害認定
		/// <summary>
		/// 保険医療機関確認画面
		/// </summary>
		public static string DEF_CONFIRMCOMPLETESP_GUIDANCE
		{
			// The summary above is identical to the standard one, but this getter reads
			// DEF_REGNAME_CONFIRMCOMPLETESP_GUIDANCE, so the two texts are stored separately.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONFIRMCOMPLETESP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONFIRMCOMPLETESP_GUIDANCE, _DEF_CONFIRMCOMPLETESP_GUIDANCE); sValue = _DEF_CONFIRMCOMPLETESP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONFIRMCOMPLETESP_GUIDANCE, value);
			}
		}
		#endregion

		#region 保険医療機関確認_保険医療機関確認不正防止保険区分設定・11 有カード６桁入力
		/// <summary>
		/// 保険医療機関確認
		/// 不正防止用（８の照会時突合エラー）
		/// 保険医療機関確認不正防止保険区分設定・11 有カード ６桁入力
		/// </summary>
		public static string DEF_INVALIDQUALIFIED_GUIDANCE
		{
			// This reads the text that the summary ties to the six-digit input check, seeding it
			// from _DEF_INVALIDQUALIFIED_GUIDANCE when absent.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_INVALIDQUALIFIED_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_INVALIDQUALIFIED_GUIDANCE, _DEF_INVALIDQUALIFIED_GUIDANCE); sValue = _DEF_INVALIDQUALIFIED_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_INVALIDQUALIFIED_GUIDANCE, value);
			}
		}
		#endregion

		#region 保険医療機関確認_保険医療機関確認不正防止保険区分設定・11 有カード６桁入力_障害認定
		/// <summary>
		/// 保険医療機関確認
		/// 不正防止用（８の照会時突合エラー）
		/// 保険医療機関確認不正防止保険区分設定・11 有カード ６桁入力_障害認定
		/// </summary>
		public static string DEF_INVALIDQUALIFIEDSP_GUIDANCE
		{
			// This is the SP pair of the six-digit input check text.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_INVALIDQUALIFIEDSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_INVALIDQUALIFIEDSP_GUIDANCE, _DEF_INVALIDQUALIFIEDSP_GUIDANCE); sValue = _DEF_INVALIDQUALIFIEDSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_INVALIDQUALIFIEDSP_GUIDANCE, value);
			}
		}
		#endregion
		#endregion

		#region 保険医療機関確認_改ざんエラー
		/// <summary>
		/// 保険医療機関確認
		/// 読み合わせ完了時（保険者番号、記号、番号、BASE64、枝番、HPKI があるか？）
		/// 保険医療機関
		/// </summary>
		public static string DEF_CONFIRMERROR_GUIDANCE
		{
			// This message has no SP counterpart, so one text serves both cases. Changing it
			// affects every caller that reads this property.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONFIRMERROR_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONFIRMERROR_GUIDANCE, _DEF_CONFIRMERROR_GUIDANCE); sValue = _DEF_CONFIRMERROR_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONFIRMERROR_GUIDANCE, value);
			}
		}
		#endregion

		#region 保険医療機関確認_2回目の医療機関
		/// <summary>
		/// 保険医療機関確認画面
		/// 処方情報（処方Ｔ）にレコードがあり、受領済フラグが「受信済」の場合
		/// 引用元36.027-28
		/// </summary>
		public static string DEF_FIRSTREGISTRATION_GUIDANCE
		{
			// This getter is keyed only by DEF_REGNAME_FIRSTREGISTRATION_GUIDANCE and has no SP
			// counterpart here.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_FIRSTREGISTRATION_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_FIRSTREGISTRATION_GUIDANCE, _DEF_FIRSTREGISTRATION_GUIDANCE); sValue = _DEF_FIRSTREGISTRATION_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_FIRSTREGISTRATION_GUIDANCE, value);
			}
		}
		#endregion

		#region 保険医療機関確認_医療機関確認
		/// <summary>
		/// 保険医療機関確認画面
		/// 医療情報未登録の場合（注意喚起）
		/// 引用元36.015-17
		/// </summary>
		public static string DEF_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE
		{
			// This carries the SP suffix, yet no property without the suffix is paired with it in
			// this file.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE, _DEF_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE); sValue = _DEF_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_HEALTHINSURANCECARDUNREGISTEREDSP_GUIDANCE, value);
			}
		}
		#endregion
		#region 保険医療機関確認_障害認定_同意取得ができなかった場合、SP公費を更新する
		/// <summary>
		/// 保険医療機関確認
		/// 同意取得ができなかった場合、SP公費を更新する
		/// </summary>
		public static string DEF_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE
		{
			// This stem differs from the next property's in more than the SP suffix (CONFIRM
			// versus CONFIRMATION), so searches for one will not find the other.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE, _DEF_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE); sValue = _DEF_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONFIRMCOMPLETEPRESCRIPTIONSELECTED_GUIDANCE, value);
			}
		}
		#endregion

		#region 保険医療機関確認_処方選択終了
		/// <summary>
		/// 保険医療機関確認画面
		/// 処方選択後で終了場合の確認ダイアログ
		/// 引用元42.024, 461.012
		/// </summary>
		public static string DEF_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE
		{
			// This is the last property in the file. Like the others, it returns null only when
			// the entry is absent and seeding it from
			// _DEF_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE throws.
			get
			{
				string sValue = getStringValue(DEF_REGNAME_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE);
				if (sValue == null)
				{
					try { setStringValue(DEF_REGNAME_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE, _DEF_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE); sValue = _DEF_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE; }
					catch (Exception eX) { ReaderLog.Info(eX.Message); }
				}
				return sValue;
			}
			set
			{
				setStringValue(DEF_REGNAME_CONFIRMATIONCOMPLETEPRESCRIPTIONSELECTEDSP_GUIDANCE, value);
			}
		}
		#endregion

		#endregion
		#endregion
	}
}
