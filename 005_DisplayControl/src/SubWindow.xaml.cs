/*
 * Declares the state held by a WPF window that implements ISubWindow: its owner DisplayThread, tab
 * control, view model, sound and capture-library helpers, flags for touch, ten-key and render
 * status, paging values and the last error code; it also imports RtlMoveMemory from kernel32 as
 * CopyMemory.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using EvdeLio;
using static EvdeLio.CommMessage;
using LibSPMonitor;
using Color = System.Windows.Media.Brushes;
using ComboBox = System.Windows.Controls.ComboBox;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using Path = System.Windows.Shapes.Path;
using static EvdeLio.CommMessage.DisplayID;
using static DisplayControl.DisplayThread;

namespace DisplayControl
{
	/// <summary>
	/// Interaction logic for SubWindow.xaml
	/// </summary>
	public partial class SubWindow : Window, ISubWindow
	{
		private TabControl _attachedTabControl;

		private DisplayThread owner;

		private string m_AppVer;

		private Int32 adminPanelTouchCount;

		private SoundController soundController;

		private FormCaptureToSPMonitorLib libSPMonitor;

		private FormCaptureToSPMonitorLib.LogMsgCallback logMsgCallback;

		private int mLastErrorCode = 0;

		private int mPrevIndex = 0;

		internal bool isButtonMashingFlg = false;

		/// <summary>
		/// A single ellipsis character, kept beside PERIODS, its three-period form.
		/// </summary>
		const string ELLIPSIS = "…";
		const string PERIODS = "...";

		/// <summary>
		/// Not readonly, so the wait can differ from the Define default after start.
		/// </summary>
		private int ringingBuzzerWaitTime = Define.BUZZER_WAIT_TIME;

		private Button currentPressedButton;

		//最終ページなのかを判定する変数
		private bool mLastPageFlg = false;

		//２個目のチェックボックスがあるかどうかを判断する変数
		private bool mSecondCheckBoxExists = false;

		// タッチ処理制御
		private bool isTouchInputActive = false;
		private bool isTenKeyInputActive = false;
		private bool isDisplayRenderCompleted = false; // 画面描画完了

		//SP画面Ｊでのエポスカード入力に対するボタン操作に割り当てられたメソッドを格納する変数
		private MatrixPressedFunctions[,] matrixPressedFunctions;
		private MatrixReleasedFunctions[,] matrixReleasedFunctions;

		private SubWindowViewModel _viewModel;

		private double mPageMax;

		private DisplayID _display;

		private bool mVoiceGuidanceFlg; //音声ガイダンスの設定反映の判断フラグ
		/// <summary>
		/// アドミン機能や案内チラシ、テロップ読み込みの確認
		/// </summary>
		private AdminWindowUserControl adminWindowUserControl;

		/// <summary>
		/// RtlMoveMemory copies count bytes from src to dest and tolerates overlapping ranges; both
		/// pointers must cover at least count bytes.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
		private static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);
	}
}
