/*
 * A WPF window that acts as a test console for a camera worker and a face-verify worker, driving
 * both through message passing. Each button handler builds a CommMessage with a request ID and
 * posts it with setMessage. Handlers that expect a reply then call waitResponse with the reply ID
 * and a 5000 ms limit. The reply body is read with getMsgBody into a default-initialised struct.
 * Captured face, RGB and depth data land in window fields that the face-verify request later
 * sends, so a capture has to succeed before verification has real data. The set* helpers marshal
 * every control update through Dispatcher.Invoke so background tasks can call them.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

using System.Windows;

using System.Windows.Media;
using CameraDAO;
using EvdeLio;
using DisplayControl;
using FaceVerify;
using static EvdeLio.NativeMethodsSD;
using System.Drawing;
using System.Windows.Controls;
using Microsoft.Win32;



namespace FaceCamera
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Handed to the DisplayThread constructor; the window does nothing else with it.
		/// </summary>
		private DisplayControl.SubWindow fSubWindow;
		private DisplayControl.DisplayThread fDisplayThread;
		public FaceVerify.FaceVerifyThread fFaceVerifyThread;
		/// <summary>
		/// Filled only when a feature-extraction reply has result 0, then printed one value per
		/// line.
		/// </summary>
		private float[] fCardQuality;
		/// <summary>
		/// Set by the file-select button and sent as facePict in the feature-extraction request; it
		/// stays null until a file is chosen.
		/// </summary>
		public System.Drawing.Bitmap fCardBmp;
		/// <summary>
		/// Quality values and score from the last face-auth reply with result 0 and NGReason 0.
		/// </summary>
		private float[] fFaceQuality;
		private int fScore;

		/// <summary>
		/// Appends to the camera log box rather than replacing its text, so callers add their own
		/// NewLine. Dispatcher.Invoke blocks the caller until the UI thread has run the update. Any
		/// exception from it is logged and swallowed.
		/// </summary>
		public void setFcComment(string text)
		{
			try
			{
				this.Dispatcher.Invoke(new Action(() =>
				{
					txtFcComment.AppendText($"{text}");
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}

		/// <summary>
		/// Replaces the score text instead of appending.
		/// </summary>
		public void setScore(String text)
		{
			try
			{
				this.Dispatcher.Invoke(new Action(() =>
				{
					txtScore.Text = text;
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}

		/// <summary>
		/// A null bitmap returns before anything is marshalled, so the current picture stays. The
		/// GDI+ bitmap is saved as BMP into memory and decoded as a WPF BitmapFrame. Seek(0) is
		/// needed because Save leaves the position at the end of the stream. OnLoad makes Create
		/// read all pixels at once, so the stream can be disposed when the using block ends.
		/// </summary>
		public void setLastFace(System.Drawing.Bitmap bmp)
		{
			try
			{
				if (bmp == null)
				{
					return;
				}

				this.Dispatcher.Invoke(new Action(() =>
				{
					using (var ms = new MemoryStream())
					{
						bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
						ms.Seek(0, SeekOrigin.Begin);
						picImage.Source = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
					}
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}
		/// <summary>
		/// Same conversion as setLastFace, but it targets the RGB image control.
		/// </summary>
		public void setLastFaceRGB(System.Drawing.Bitmap bmp)
		{
			try
			{
				if (bmp == null)
				{
					return;
				}

				this.Dispatcher.Invoke(new Action(() =>
				{
					using (var ms = new MemoryStream())
					{
						bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
						ms.Seek(0, SeekOrigin.Begin);
						picImageRGB.Source = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
					}
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}
		/// <summary>
		/// Same conversion as setLastFace, but it targets the depth image control.
		/// </summary>
		public void setLastFaceDEPTH(System.Drawing.Bitmap bmp)
		{
			try
			{
				if (bmp == null)
				{
					return;
				}

				this.Dispatcher.Invoke(new Action(() =>
				{
					using (var ms = new MemoryStream())
					{
						bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
						ms.Seek(0, SeekOrigin.Begin);
						picImageDepth.Source = BitmapFrame.Create(ms, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
					}
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}


		/// <summary>
		/// Replaces the spoof result text.
		/// </summary>
		public void setSpoof(String text)
		{
			try
			{
				this.Dispatcher.Invoke(new Action(() =>
				{
					txtSpoof.Text = text;
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}

		/// <summary>
		/// Appends to the verify log box, the counterpart of setFcComment.
		/// </summary>
		public void setFvComment(string text)
		{
			try
			{
				this.Dispatcher.Invoke(new Action(() =>
				{
					txtFvComment.AppendText($"{text}");
				}));
			}
			catch (Exception e)
			{
				ReaderLog.Debug("control setting error. msg={0}", e.Message);
			}
		}

		/// <summary>
		/// Holds the last path chosen in the file dialog; it is shown in txtImagePath.
		/// </summary>
		private string fImageFilePath = "";


		/// <summary>
		/// FaceVerifyThread要求処理用コントロールのスレッド間通信用オブジェクト
		/// </summary>
		internal System.Threading.AutoResetEvent fUTThreadEvent = new System.Threading.AutoResetEvent(false);

		/// <summary>
		/// FaceVerifyThread要求処理用コントロールのスレッド間メッセージキュー
		/// </summary>
		internal ConcurrentQueue<EvdeLio.CommMessage> fUTRcvQueue = new ConcurrentQueue<EvdeLio.CommMessage>();

		/// <summary>
		/// InitializeComponent must run first because later handlers and set* helpers touch the
		/// named controls. Logging is started before any worker is created.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			// ログの取得を開始する
			ReaderLog.startLog();

			this.fSubWindow = new SubWindow();

			// The verify, display and camera threads all get the same fUTRcvQueue and
			// fUTThreadEvent, so replies from every worker arrive on one queue; waitResponse takes
			// all that are queued when it wakes.
			this.fFaceVerifyThread = new FaceVerify.FaceVerifyThread(this.fUTRcvQueue, this.fUTThreadEvent);

			// 表示スレッドを、受信キュー、スレッドイベント、登録用サブ画面の情報取得処理スレッドと共に作成する
			this.fDisplayThread = new DisplayControl.DisplayThread(this.fUTRcvQueue, this.fUTThreadEvent, this.fSubWindow);

			this.fFaceCameraThread = new FaceCameraThread(this.fUTRcvQueue, this.fUTThreadEvent, fDisplayThread);
			// Gives the camera thread a reference back to this window.
			this.fFaceCameraThread.owner = this;

		}



		#region FaceCameraThread

		/// <summary>
		/// Public so the depth toggle can reach its fCamera object.
		/// </summary>
		public FaceCameraThread fFaceCameraThread;

		/// <summary>
		/// Flags flipped by the on/off buttons. Turning one off clears its picture; turning it on
		/// only sets the flag.
		/// </summary>
		public bool fIsImageOn;
		public bool fIsDepthOn;
		/// <summary>
		/// Toggled by the spoofing button. The face-auth request reads chk_spoofing, not this flag.
		/// </summary>
		public bool fIsSpoofingOn = false;

		/// <summary>
		/// カメラからの顔撮影画像格納領域
		/// </summary>
		public System.Drawing.Bitmap fCameraBmp;

		/// <summary>
		/// 本人のRGB実測値格納
		/// </summary>
		public NativeMethodsSD.SDStrImageDataCom fRgb = default;

		/// <summary>
		/// 本人のDepth格納値
		/// </summary>
		public NativeMethodsSD.SDStrDepthDataCom fDepth = default;


			/// <summary>
			///  スレッド終了要求通知:    EvdeLio.CommMessage.DEF_MSGID_EXIT_APP_REQ: 99998
			///  初期化要求通知:        EvdeLio.CommMessage.DEF_MSGID_INIT_REQ: 10000
			///  初期化応答通知:        EvdeLio.CommMessage.DEF_MSGID_INIT_RES: 10001
			///  開始要求通知:        EvdeLio.CommMessage.DEF_MSGID_START_TAKE_FACE_REQ: 50000    
			///  顔撮影要求通知:        EvdeLio.CommMessage.DEF_MSGID_TAKE_FACE_REQ: 50001
			///  顔撮影要求応答通知:    EvdeLio.CommMessage.DEF_MSGID_TAKE_FACE_RES: 50002
			///  顔撮影停止要求通知:    EvdeLio.CommMessage.DEF_MSGID_STOP_TAKE_FACE_REQ: 50003
			///  接続確認要求通知:      EvdeLio.CommMessage.DEF_MSGID_CONNECT_CHECK_REQ: 90005
			///  接続確認要求応答通知:   EvdeLio.CommMessage.DEF_MSGID_CONNECT_CHECK_RES: 90006
			/// </summary>

			#region イベント処理要求ボタンクリック
			/// <summary>
			///  「初期化」ボタンクリック
			/// </summary>
			private void btn_FC_Init_Click(object sender, RoutedEventArgs e)
			{

				//メッセージを送信する
				CommMessage sndMsg = new CommMessage();

				//MessageIDをセットする
				sndMsg.head.messageID = CommMessage.DEF_MSGID_INIT_REQ;

				//送信メッセージを送信する
				fFaceCameraThread.setMessage(sndMsg);

				setFcComment($"初期化を通知しました。{Environment.NewLine}");

				//返信を待つ
				CommMessage rcvmsg;
				// Default value so getMsgBody has a struct to fill through ref.
				msgInitMsgRes rcvBody = default;

				// Runs on the UI thread, so the window is blocked for up to 5000 ms while it
				// waits. A non-zero return means no INIT_RES arrived in time.
				if (waitResponse(CommMessage.DEF_MSGID_INIT_RES, 5000, out rcvmsg) != 0)
				{
					ReaderLog.Debug("初期化応答タイムアウト");
					setFcComment($"初期化応答タイムアウト{Environment.NewLine}");
					return;
				}

				//応答内容を画面表示する
				setFcComment($"カメラスレッドの初期化応答が返ってきました。{Environment.NewLine}");

				// Copies the reply payload into rcvBody; errorDetail is then echoed to the log.
				rcvmsg.getMsgBody(ref rcvBody);
				setFcComment($"{rcvBody.errorDetail}{Environment.NewLine}");
			}


			/// <summary>
			/// 「通信開始」ボタンクリック
			/// </summary>
			private void btn_FC_StartCamera_Click(object sender, RoutedEventArgs e)
			{

				//メッセージを送信する
				CommMessage sndMsg = new CommMessage();

				//MessageIDをセットする
				sndMsg.head.messageID = CommMessage.DEF_MSGID_START_TAKE_FACE_REQ;

				//送信メッセージを送信する
				fFaceCameraThread.setMessage(sndMsg);

				// Start is posted without waiting, so no reply is checked.
				setFcComment($"カメラスレッドへ「開始要求通知」メッセージを送りました。{Environment.NewLine}");
			}


			/// <summary>
			/// 「撮影要求」ボタンクリック
			/// </summary>
			private void btn_FC_GetFrame_Click(object sender, RoutedEventArgs e)
			{
				//メッセージを送信する
				CommMessage sndMsg = new CommMessage();

				//MessageIDをセットする
				sndMsg.head.messageID = CommMessage.DEF_MSGID_TAKE_FACE_REQ;

				// Real-time mode starts two background tasks and returns at once. One task reposts
				// the same sndMsg every 10 ms. The other loops waitResponse and displays each
				// capture.
				if (chk1.IsChecked == true)
				{
					// リアルタイム
					Task.Run(() => { while (true) { fFaceCameraThread.setMessage(sndMsg); Thread.Sleep(10); } });

					Task.Run(() =>
					{
						while (true)
						{
							//返信を待つ
							CommMessage rcvmsg;
							// A timeout here uses continue, not return, so the task goes on
							// waiting for the next reply.
							if (waitResponse(CommMessage.DEF_MSGID_TAKE_FACE_RES, 5000, out rcvmsg) != 0)
							{
								ReaderLog.Debug("顔撮影要求通知応答タイムアウト");
								setFcComment($"顔撮影要求通知応答タイムアウト{Environment.NewLine}");
								continue;
							}

							//応答内容を画面表示する
							setFcComment($"カメラスレッドの顔撮影要求通知応答が返ってきました。{Environment.NewLine}");

							msgTakeFaceMsgRes rcvBody = default;

							rcvmsg.getMsgBody(ref rcvBody);
							// A null face means the capture failed. In that case fCameraBmp, fRgb
							// and fDepth keep their previous values.
							if (rcvBody.face != null)
							{
								setFcComment($"顔撮影画像取得成功{Environment.NewLine}");
								ReaderLog.Debug("顔撮影画像取得成功");
								//bmp格納領域にカメラから取得した顔画像を格納する。
								fCameraBmp = new System.Drawing.Bitmap(rcvBody.face);

								// RGB and depth are stored together with the face, so a later
								// verify request sends data from the same capture.
								fRgb = rcvBody.rgb;
								fDepth = rcvBody.depth;

								// Safe from this background task because setLastFace marshals
								// through the Dispatcher.
								setLastFace(fCameraBmp);
							}
							else
							{
								setFcComment($"顔撮影画像取得失敗{Environment.NewLine}");
								ReaderLog.Debug("顔撮影画像取得失敗");
							}
						}
					});
				}
				else
				{
					//送信メッセージを送信する
					fFaceCameraThread.setMessage(sndMsg);

					//返信を待つ
					CommMessage rcvmsg;
					// Single-shot path: one request and one blocking wait of up to 5000 ms on the
					// UI thread.
					if (waitResponse(CommMessage.DEF_MSGID_TAKE_FACE_RES, 5000, out rcvmsg) != 0)
					{
						ReaderLog.Debug("顔撮影要求通知応答タイムアウト");
						setFcComment($"顔撮影要求通知応答タイムアウト{Environment.NewLine}");
						return;
					}

					//応答内容を画面表示する
					setFcComment($"カメラスレッドの顔撮影要求通知応答が返ってきました。{Environment.NewLine}");

					msgTakeFaceMsgRes rcvBody = default;

					rcvmsg.getMsgBody(ref rcvBody);

					if (rcvBody.face != null)
					{
						setFcComment($"顔撮影画像取得成功{Environment.NewLine}");
						ReaderLog.Debug("顔撮影画像取得成功");
						//bmp格納領域にカメラから取得した顔画像を格納する。
						fCameraBmp = new System.Drawing.Bitmap(rcvBody.face);
						fRgb = rcvBody.rgb;
						fDepth = rcvBody.depth;
						setLastFace(fCameraBmp);
					}
					else
					{
						setFcComment($"顔撮影画像取得失敗{Environment.NewLine}");
						ReaderLog.Debug("顔撮影画像取得失敗");
					}
				}

			}


			/// <summary>
			/// 「撮影中断」ボタンクリック
			/// </summary>
			private void btn_FC_StopCamera_Click(object sender, RoutedEventArgs e)
			{
				//メッセージを送信する
				CommMessage sndMsg = new CommMessage();

				//MessageIDをセットする
				sndMsg.head.messageID = CommMessage.DEF_MSGID_STOP_TAKE_FACE_REQ;

				//送信メッセージを送信する
				fFaceCameraThread.setMessage(sndMsg);

				// Clears score, face picture, spoof text and the camera log. The confirmation
				// message below is appended after the clear, so it is the only text left.
				formFcInit();

				setFcComment($"カメラスレッドへ「顔撮影停止要求通知」メッセージを送りました。{Environment.NewLine}");
			}

			/// <summary>
			/// 「接続確認」ボタンクリック
			/// </summary>
			private void btnFcConnectionCheck_Click(object sender, RoutedEventArgs e)
			{
				//メッセージを送信する
				CommMessage sndMsg = new CommMessage();

				//MessageIDをセットする
				sndMsg.head.messageID = CommMessage.DEF_MSGID_CONNECT_CHECK_REQ;

				//送信メッセージを送信する
				fFaceCameraThread.setMessage(sndMsg);

				setFcComment($"接続確認要求を通知しました。{Environment.NewLine}");

				//返信を待つ
				CommMessage rcvmsg;
				msgConnectCheckMsgRes rcvBody = default;

				if (waitResponse(CommMessage.DEF_MSGID_CONNECT_CHECK_RES, 5000, out rcvmsg) != 0)
				{
					ReaderLog.Debug("接続確認要求応答タイムアウト");
					setFcComment($"接続確認要求応答タイムアウト{Environment.NewLine}");
					return;
				}

				//応答内容を画面表示する
				setFcComment($"カメラスレッドの接続確認要求応答が返ってきました。{Environment.NewLine}");

				rcvmsg.getMsgBody(ref rcvBody);
				setFcComment($"{rcvBody.result.ToString()}{Environment.NewLine}");

			}

			/// <summary>
			/// 「終了」ボタンクリック
			/// </summary>
			private void btn_FC_Exit_Click(object sender, RoutedEventArgs e)
			{



				// Blocks the UI thread for one second before the exit request is posted.
				Thread.Sleep(1000);
				//メッセージを送信する
				CommMessage sndMsg = new CommMessage();

				//MessageIDをセットする
				sndMsg.head.messageID = CommMessage.DEF_MSGID_EXIT_APP_REQ;

				//送信メッセージをセットする
				fFaceCameraThread.setMessage(sndMsg);

				// Discards replies already queued when exit is posted; replies that arrive later
				// still queue. fUTThreadEvent is not reset here, so a pending signal can make the
				// next waitResponse wake at once, find an empty queue and return -1.
				while (fUTRcvQueue.IsEmpty != true)
				{
					fUTRcvQueue.TryDequeue(out var item);
				}
			}




			/// <summary>
			/// 指定メッセージを待つ処理
			/// </summary>
			private int waitResponse(uint responseMessage, int waitTime, out CommMessage rcvmsg)
			{
				// Assigned up front so the out parameter is set even on timeout.
				rcvmsg = new CommMessage();
				// Stays -1 on timeout, or when nothing dequeued matches responseMessage.
				int ret = -1;

				//返信が返ってくる事と、受信待ちキューにメッセージが入っていることを確認する
				// The auto-reset event can merge several Set calls into one wake-up, so every
				// queued message is taken and the newest with the awaited ID is returned.
				if (fUTThreadEvent.WaitOne(waitTime))
				{
					// For example, waiting for INIT_RES with [TAKE_FACE_RES, INIT_RES] queued: the
					// first is logged and dropped, the second is returned with 0. Non-matching
					// messages are not put back.
					while (fUTRcvQueue.TryDequeue(out CommMessage msg))
					{
						if (msg.head.messageID == responseMessage)
						{
							rcvmsg = msg;
							ret = 0;
						}
						else
						{
							ReaderLog.Warn("invalid response id=" + msg.head.messageID);
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// Resets only the camera-side controls; the RGB and depth pictures and the verify log
			/// are left as they are.
			/// </summary>
			private void formFcInit()
			{
				txtScore.Text = "";
				picImage.Source = null;
				txtSpoof.Text = "";
				txtFcComment.Text = "";
			}

			#endregion

			private void btnImageBGROnOff_Click(object sender, RoutedEventArgs e)
			{
				if (fIsImageOn == true)
				{
					fIsImageOn = false;
					btnImageBGROnOff.Content = "off";
					picImageRGB.Source = null;
				}
				else
				{
					fIsImageOn = true;
					btnImageBGROnOff.Content = "on";
				}
			}
			private void btnImageDEPTHOnOff_Click(object sender, RoutedEventArgs e)
			{
				// Returns without changing anything while the camera thread has no camera object.
				// Otherwise the window flag and the camera's IsDepthOn are changed in step.
				if (fFaceCameraThread.fCamera == null) { return; }
				if (fIsDepthOn == true)
				{
					fIsDepthOn = false;
					fFaceCameraThread.fCamera.IsDepthOn = false;
					btnImageDEPTHOnOff.Content = "off";
					picImageDepth.Source = null;
				}
				else
				{
					fIsDepthOn = true;
					fFaceCameraThread.fCamera.IsDepthOn = true;
					btnImageDEPTHOnOff.Content = "on";
				}
			}

		#endregion

		#region FaceVerifyThread

		#region イベント処理
		/// <summary>
		///  「初期化」ボタンクリック
		/// </summary>
		private void btn_FV_Init_Click(object sender, RoutedEventArgs e)
		{
			//メッセージを送信する
			CommMessage sndMsg = new CommMessage();

			//MessageIDをセットする
			sndMsg.head.messageID = CommMessage.DEF_MSGID_INIT_REQ;

			//送信メッセージを送信する
			fFaceVerifyThread.setMessage(sndMsg);

			setFvComment($"初期化を通知しました。{Environment.NewLine}");

			//返信を待つ
			CommMessage rcvmsg;
			msgInitMsgRes rcvBody = default;

			// Shares the one reply queue with the camera side, so a camera reply queued at this
			// moment is dropped as an invalid ID.
			if (waitResponse(CommMessage.DEF_MSGID_INIT_RES, 5000, out rcvmsg) != 0)
			{
				ReaderLog.Debug("初期化応答タイムアウト");
				setFvComment($"初期化応答タイムアウト{Environment.NewLine}");
				return;
			}

			//応答内容を画面表示する
			setFvComment($"顔照合スレッドの初期化応答が返ってきました。{Environment.NewLine}");

			rcvmsg.getMsgBody(ref rcvBody);
			setFvComment($"{rcvBody.errorDetail}{Environment.NewLine}");
		}


		/// <summary>
		/// 「特徴量抽出」ボタンクリック
		/// </summary>
		private void btnFvExtractFeature_Click(object sender, RoutedEventArgs e)
		{
			//メッセージを送信する
			CommMessage sndMsg = new CommMessage();

			// facePict is null if no card image has been loaded yet.
			msgFeatureExtractionMsgReq reqMsg = default;
			reqMsg.facePict = fCardBmp;
			sndMsg.setMsgBody(reqMsg);

			//送信メッセージを送信する
			fFaceVerifyThread.setMessage(sndMsg);

			//返信を待つ
			CommMessage rcvmsg;
			if (waitResponse(CommMessage.DEF_MSGID_FEATURE_EXTRACTION_RES, 5000, out rcvmsg) != 0)
			{
				ReaderLog.Debug("顔写真特徴量抽出要求通知応答タイムアウト");
				setFvComment($"顔写真特徴量抽出要求通知応答タイムアウト{Environment.NewLine}");
				return;
			}

			//応答内容を画面表示する
			setFvComment($"顔写真特徴量抽出要求通知応答が返ってきました。{Environment.NewLine}");

			msgFeatureExtractionMsgRes rcvBody = default;

			rcvmsg.getMsgBody(ref rcvBody);
			var retVal = rcvBody.result;
			// Result 0 is success; every other value takes the failure branch.
			switch (retVal)
			{
				case 0:
					setFvComment($"顔写真特徴量抽出成功{Environment.NewLine}");
					ReaderLog.Debug("顔写真特徴量抽出成功");
					fCardQuality = rcvBody.faceQuality;

					for (int index = 0; index < fCardQuality.Length; index++)
					{
						setFvComment($"[{index}] = {fCardQuality[index]}{Environment.NewLine}");
					}
					break;
				default:
					setFvComment($"顔写真特徴量抽出失敗{Environment.NewLine}");
					ReaderLog.Debug("顔写真特徴量抽出失敗");
					break;
			}
		}


		private void btnFvFileSelect_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			// The dialog opens at C:\ and lists only .bmp files.
			dlg.InitialDirectory = @"C:\";
			dlg.Filter = "画像ファイル(*.bmp)|*.bmp";
			dlg.FilterIndex = 1;

			// ShowDialog returns a nullable bool. Cancel or close leaves the previous path and
			// fCardBmp untouched.
			if (dlg.ShowDialog() != true)
			{
				return;
			}

			fImageFilePath = dlg.FileName;
			txtImagePath.Text = fImageFilePath;

			// Image.FromStream skips embedded color management and image-data validation. The
			// image is copied into a new Bitmap inside the using blocks, so fCardBmp does not
			// depend on the file stream once it is closed.
			using (var stream = File.OpenRead(fImageFilePath))
			{
				using (var image = System.Drawing.Image.FromStream(stream, false, false))
				{
					fCardBmp = new System.Drawing.Bitmap(image);
				}
			}

		}

		private void btnFvFaceVerify_Click(object sender, RoutedEventArgs e)
		{
			//メッセージを送信する
			CommMessage sndMsg = new CommMessage();
			msgFaceAuthMsgReq reqMsg = default;

			//送信メッセージのbodyに値を入れる
			reqMsg.facePict = fCameraBmp;
			// spoofFlag is 1 only when the box is checked; unchecked or indeterminate gives 0.
			if (chk_spoofing.IsChecked == true)
			{
				reqMsg.spoofFlag = 1;
			}
			else
			{
				reqMsg.spoofFlag = 0;
			}
			// Still default values if no capture has stored them.
			reqMsg.rgb = fRgb;
			reqMsg.depth = fDepth;
			sndMsg.setMsgBody(reqMsg);

			//送信メッセージを送信する
			fFaceVerifyThread.setMessage(sndMsg);

			//返信を待つ
			CommMessage rcvmsg;
			if (waitResponse(CommMessage.DEF_MSGID_FACE_AUTH_RES, 5000, out rcvmsg) != 0)
			{
				ReaderLog.Debug("顔照合要求通知応答タイムアウト");
				setFvComment($"顔照合要求通知応答タイムアウト{Environment.NewLine}");
				return;
			}

			//応答内容を画面表示する
			setFvComment($"顔照合要求通知応答が返ってきました。{Environment.NewLine}");

			msgFaceAuthMsgRes rcvBody = default;

			rcvmsg.getMsgBody(ref rcvBody);

			var retVal = rcvBody.result;
			// Success needs both result 0 and NGReason 0. Otherwise NGReason is printed and score
			// and quality are left unchanged.
			if (retVal == 0 && rcvBody.NGReason == 0)
			{
				setFvComment($"顔照合成功{Environment.NewLine}");
				ReaderLog.Debug("顔照合成功");
				fScore = rcvBody.faceScore;
				fFaceQuality = rcvBody.faceQuality;

				setFvComment($"score = {fScore}{Environment.NewLine}");


				for (int index = 0; index < fFaceQuality.Length; index++)
				{
					setFvComment($"quality:[{index}] = {fFaceQuality[index]}{Environment.NewLine}");
				}
			}
			else
			{
				setFvComment($"顔照合失敗 {rcvBody.NGReason}{Environment.NewLine}");
				ReaderLog.Debug("顔照合失敗");
			}
		}

		private void btnSpoofingOnOff_Click(object sender, RoutedEventArgs e)
		{

			if (fIsSpoofingOn == true)
			{
				fIsSpoofingOn = false;
				btnSpoofingOnOff.Content = "off";
			}
			else
			{
				fIsSpoofingOn = true;
				btnSpoofingOnOff.Content = "on";
				}
			}

		/// <summary>
		/// 「顔照合停止」ボタンクリック
		/// </summary>
		private void btnFvStop_Click(object sender, RoutedEventArgs e)
		{
			//メッセージを送信する
			CommMessage sndMsg = new CommMessage();

			//MessageIDをセットする
			sndMsg.head.messageID = CommMessage.DEF_MSGID_STOP_FACE_AUTH_REQ;

			//送信メッセージを送信する
			fFaceVerifyThread.setMessage(sndMsg);

			// Writes to the camera log box through setFcComment, not to the verify log box.
			setFcComment($"顔照合スレッドへ「顔照合終了要求通知」メッセージを送りました。{Environment.NewLine}");
		}

		/// <summary>
		/// 「終了」ボタンクリック
		/// </summary>
		private void btnFvExit_Click(object sender, RoutedEventArgs e)
		{
			// Same sequence as the camera exit handler: sleep, post exit, then drain the shared
			// queue.
			Thread.Sleep(1000);
			CommMessage sndMsg = new CommMessage();

			sndMsg.head.messageID = CommMessage.DEF_MSGID_EXIT_APP_REQ;

			fFaceVerifyThread.setMessage(sndMsg);

			while (fUTRcvQueue.IsEmpty != true)
			{
				fUTRcvQueue.TryDequeue(out var item);
			}
		}


		/// <summary>
		/// 「接続確認」ボタンクリック
		/// </summary>
		private void btnFvConnectionCheck_Click(object sender, RoutedEventArgs e)
		{
			//メッセージを送信する
			CommMessage sndMsg = new CommMessage();

			//MessageIDをセットする
			sndMsg.head.messageID = CommMessage.DEF_MSGID_CONNECT_CHECK_REQ;

			//送信メッセージを送信する
			fFaceVerifyThread.setMessage(sndMsg);

			// The verify connection check also writes to the camera log box.
			setFcComment($"接続確認要求を通知しました。{Environment.NewLine}");

			//返信を待つ
			CommMessage rcvmsg;
			msgConnectCheckMsgRes rcvBody = default;

			// Waits on the same shared queue, so a connection reply from either worker would match
			// CONNECT_CHECK_RES.
			if (waitResponse(CommMessage.DEF_MSGID_CONNECT_CHECK_RES, 5000, out rcvmsg) != 0)
			{
				ReaderLog.Debug("接続確認要求応答タイムアウト");
				setFcComment($"接続確認要求応答タイムアウト{Environment.NewLine}");
				return;
			}

			//応答内容を画面表示する
			setFcComment($"顔照合スレッドの接続確認要求応答が返ってきました。{Environment.NewLine}");

			rcvmsg.getMsgBody(ref rcvBody);
			setFcComment($"{rcvBody.result.ToString()}{Environment.NewLine}");

		}
		#endregion

		#endregion
	}
}
