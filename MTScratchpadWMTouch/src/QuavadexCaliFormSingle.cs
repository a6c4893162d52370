/*
 * Runs a full-screen touch calibration for each mapped screen in turn, one screen at a time. On
 * load it builds the target screen locations from the calibration setting and starts a background
 * task. That task resets each mapped device to an identity calibration and switches device touch
 * mode; only then does the form accept touches. Touches from the HID wrapper are filtered to the
 * device mapped to the current screen and scaled to form pixels. Holding a touch for 100 move
 * samples records the current target and animates the marker to the next of nine icon positions.
 * When every grid point is recorded, caliDone scales the points into the device domain, fits one
 * matrix per region and can write the values and parameters to the device. The form then either
 * moves to the next mapped screen or shows the completion dialog and closes.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using CoreSHID;
using Microsoft.Win32;
using Microsoft.Samples.Touch.MTScratchpadWMTouch;
using System.Media;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
	/// <summary>
	/// Callers must assign CalibrationSetting and PctResoultion before the form loads: Load reads
	/// _caliSetting, and the touch scaling and caliDone read PctResoultion. The constructor sizes
	/// the form to the first mapped screen and subscribes to OnTouch.
	/// </summary>
	public class QuavadexCaliFormSingle : Form
	{
		/// <summary>
		/// Touch flags are compared with ==, so a point whose Flags combine several bits matches
		/// none of the three branches.
		/// </summary>
		internal const int TOUCHEVENTF_MOVE = 0x0001;				//movement occurred
		internal const int TOUCHEVENTF_DOWN = 0x0002;				//the corresponding touch point was established
		internal const int TOUCHEVENTF_UP = 0x0004;				//a touch point disappeared	
		/// <summary>
		/// Compared with PctResoultion to pick the touch scaling; any other resolution is scaled as
		/// if its range were 32767.
		/// </summary>
		private const double DOMAINRESOLUTION = 4095;
		private const double DOMAINRESOLUTION_8K = 8191;
		private const double LOGIRESOLUTION4K = 4095;
		private const double LOGIRESOLUTION32K = 32767;
		/// <summary>
		/// Holds the long-running initialisation task started by initialPCT; nothing in this form
		/// awaits it.
		/// </summary>
		private Task _initialPCT;
		private int TouchInhibitDelay = 1000;
		/// <summary>
		/// Send and receive buffer lengths for the bypass command built in sisSetTipOnOffMode.
		/// </summary>
		private const int SENDBUFFERSIZE = 60;
		private const int RECVBUFFERSIZE = 52;
		/// <summary>
		/// Animation frames per move between targets; at the 40 ms timer2 interval, 12 frames take
		/// about 480 ms.
		/// </summary>
		private const int KEYFRAMENUMBER = 12;
		/// <summary>
		/// Linear index of the next grid point to record, turned into [col,row] by getLocFromIndex;
		/// reset to 0 for each screen.
		/// </summary>
		private int calibrationIndex = 0;
		
		/// <summary>
		/// Set to 1 only after the last mapped screen finishes, so a caller can read it once the
		/// form has closed.
		/// </summary>
		public int CalibrationDone = 0;

		CaliSetting _caliSetting;
		/// <summary>
		/// Grid indexed [col,row]; ScreenLoc holds target pixels and TouchLoc holds the recorded
		/// touch, both in form pixels.
		/// </summary>
		CaliPoint[,] _caliPoints;
		/// <summary>
		/// Same grid after domainTransfer, scaled into the device coordinate range.
		/// </summary>
		CaliPoint[,] _sisCaliPoints;
		/// <summary>
		/// Stops recordHeldTarget from recording after the final point of a screen, until the next
		/// screen starts.
		/// </summary>
		bool _isCaliDone = false;
		/// <summary>
		/// Region number mapped to four grid corners; key 0 is the whole grid (see
		/// mapRegionPoints).
		/// </summary>
		Dictionary<int, Point[]> _regionPoints;
		/// <summary>
		/// Region number mapped to the 16-element matrix from Helper.FindTMatrix, rebuilt on each
		/// caliDone.
		/// </summary>
		Dictionary<int, double[]> _hMatrixDict;
		IAreaNumberGetter _anGetter;
		myXml _setting;
		/// <summary>
		/// True until the init task finishes; while true, touches and the Escape key are ignored.
		/// </summary>
		private bool _doinit = true;
		private CoreSHidWin _hidwin;       //this is the HID class I use to catch the touch event
		private const float activeAreaPointsSize = 10;
		private const float calibrationTargetSize = 30;
		private List<ScreenPropertyItem> _CurrentScreen;
		List<Devpathstring> _CurrentDev;
		private List<MatchMappping> _CurrentMap;
		private int TotalScreenNumber;
		private int TotalPCTDevNumber;
		/// <summary>
		/// Index into _CurrentMap of the screen being calibrated.
		/// </summary>
		private int CaliIndex;
		/// <summary>
		/// 0 means move samples are being collected; 1 means a target was captured and the form
		/// waits for touch-up.
		/// </summary>
		private int CalibrateState = 0;
		/// <summary>
		/// Which of the nine _pos entries is the current target, 0 through 8.
		/// </summary>
		private int _activeId = 0;
		/// <summary>
		/// Animation frame counter for timer2, reset to 0 each time a target is recorded.
		/// </summary>
		private int poscnt = 0;
		private PictureBox _activeTouchIcon;
		private PictureBox _movingtouchIcon;
		/// <summary>
		/// Nine fixed icon positions listed column by column, the same order in which
		/// getLocFromIndex walks a 3-by-3 grid.
		/// </summary>
		private List<Point> _pos;
		/// <summary>
		/// Scaled move samples of the current touch; only their count decides when a capture
		/// happens.
		/// </summary>
		List<Point> _calipos;
		/// <summary>
		/// Marker icons left at targets already passed; timer2 adds one per step.
		/// </summary>
		List<PictureBox> _touchFullIcons;
		private List<PictureBox> _caliIcons;
		/// <summary>
		/// Gates every sound this form plays.
		/// </summary>
		private bool speakertoggle = true;
		SoundPlayer _tapPlayer = null;
		SoundPlayer _caliPlayer = null;
		SoundPlayer _successPlayer = null;

		private IContainer components = null;
		private Label laTipInfo;
		private Label laCali;
		private Label labloading;
		private PictureBox _loadingIcon;
		private PictureBox _escexitIcon;
		private PictureBox _speakerIcon;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.Timer timer3;
		private PictureBox _CloseIcon;

		/// <summary>
		/// Callers treat a return value of 0 as success for this import and the two below.
		/// </summary>
		[DllImport("coretronic_sp_88.dll", EntryPoint = "SIS_setCoordinateParam", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);

		[DllImport("coretronic_sp_88.dll", EntryPoint = "SIS_setCoordinateValue", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);

		[DllImport("coretronic_sp_88.dll", EntryPoint = "SIS_BypassCommand", CallingConvention = CallingConvention.Cdecl)]
		public static extern int SIS_BypassCommand(byte[] sentBuffer, string devPath, byte[] receivedBuffer);

		//fro cali form, the cali point will be diiferent and PTC have a different domain
		//handle this diffrence!!

		public QuavadexCaliFormSingle(myXml setting, CoreSHidWin hidwin, List<ScreenPropertyItem> screenlist, List<Devpathstring> devlist, List<MatchMappping> maplist)
		{
			// Must run first, since the following code and Load use the designer-created controls.
			InitializeComponent();
			_CurrentMap = maplist;
			_CurrentScreen = screenlist;
			_CurrentDev = devlist;
			TotalScreenNumber = _CurrentMap.Count;
			TotalPCTDevNumber = _CurrentMap.Count;
			CaliIndex = 0;
			CalibrateState = 0;

			_setting = setting;
			this._hidwin = hidwin;

			
			
			// Initial bounds come from the first mapped screen, so maplist must not be empty.
			this.Width = (int)maplist[CaliIndex].ScreenN.BoundWidth;
			this.Height = (int)maplist[CaliIndex].ScreenN.BoundHeight;
			this.Left = (int)maplist[CaliIndex].ScreenN.BoundLeft;
			this.Top = (int)maplist[CaliIndex].ScreenN.BoundTop;
			CalibrationDone = 0;

			// Subscribed before Load; the handler still drops touches until _doinit turns false.
			_hidwin.OnTouch += _hidwin_OnTouch;

			TouchInhibitDelay = setting.TouchTestDelayMS;

			_calipos = new List<Point>();
		}

		private void QuavadexCaliFormSingle_Load(object sender, EventArgs e)
		{
		
			this.TopMost = true;
			// Throws if CalibrationSetting was not assigned, because generateCaliPtsLocaiton reads
			// its point counts.
			_caliPoints = generateCaliPtsLocaiton(_caliSetting, this.Width, this.Height);
			

			_escexitIcon.Image = pctdemo.Resources.cancel_text;
			_escexitIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			_escexitIcon.Visible = false;

			_speakerIcon.Image = null;
			_speakerIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			_speakerIcon.Visible = false;

			laCali.Visible = false;

			laTipInfo.Visible = false;
			labloading.Visible = true;

			_CloseIcon.Image = pctdemo.Resources.close_icon;
			_CloseIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			_CloseIcon.Enabled = false;
			_CloseIcon.Visible = false;

			_loadingIcon.Image = pctdemo.Resources.Loading;
			_loadingIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			_loadingIcon.Enabled = true;
			_loadingIcon.Visible = true;

			// Positions in pixels for the 100x100 icons; they do not follow the form size.
			_pos = new List<Point>();
			_pos.Add(new Point(142, 52));
			_pos.Add(new Point(142, 458));
			_pos.Add(new Point(142, 864));
			_pos.Add(new Point(910, 52));
			_pos.Add(new Point(910, 458));
			_pos.Add(new Point(910, 864));
			_pos.Add(new Point(1677, 52));
			_pos.Add(new Point(1677, 458));
			_pos.Add(new Point(1677, 864));

			//迴圈動畫(換照片)
			_activeTouchIcon = new PictureBox();
			_activeTouchIcon.Size = new Size(100, 100);
			_activeTouchIcon.Image = pctdemo.Resources.Touch;
			_activeTouchIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			// _activeTouchIcon marks the current target, while _movingtouchIcon is the copy that
			// timer2 slides between targets.
			_activeTouchIcon.Location = _pos[_activeId];
			_activeTouchIcon.BackColor = Color.Transparent;
			this.Controls.Add(this._activeTouchIcon);
			_activeTouchIcon.Visible = false;

			//迴圈動畫(固定照片)
			_movingtouchIcon = new PictureBox();
			_movingtouchIcon.Size = new Size(100, 100);
			_movingtouchIcon.Image = pctdemo.Resources.Touch_1;
			_movingtouchIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			_movingtouchIcon.Location = _pos[_activeId];
			_movingtouchIcon.BackColor = Color.Transparent;
			this.Controls.Add(this._movingtouchIcon);
			_movingtouchIcon.Visible = false;

			_touchFullIcons = new List<PictureBox>();

			_tapPlayer = new SoundPlayer(pctdemo.Resources.tap);
			_caliPlayer = new SoundPlayer(pctdemo.Resources.calibrating1);
			_successPlayer = new SoundPlayer(pctdemo.Resources.Success);

			// timer1 is a one-shot delay after the last target, before the success sound plays.
			timer1.Interval = 2000;
			timer1.Tick += new EventHandler(timer1_Tick);

			// timer2 drives the marker animation, one frame every 40 ms.
			timer2.Interval = 40;
			timer2.Tick += new EventHandler(timer2_Tick);

			timer3.Interval = 100;
			timer3.Tick += new EventHandler(timer3_Tick);

			_caliIcons = new List<PictureBox>();
			// These nine icons stay hidden until the last target is recorded, and then all appear
			// together.
			for (int i = 0; i < 9; i++)
			{
				PictureBox caliIcon = new PictureBox();
				caliIcon.Size = new Size(100, 100);
				caliIcon.Image = pctdemo.Resources.Calibrating;
				caliIcon.SizeMode = PictureBoxSizeMode.StretchImage;
				caliIcon.Location = _pos[i];
				caliIcon.BackColor = Color.Transparent;
				caliIcon.Visible = false;
				this.Controls.Add(caliIcon);
				_caliIcons.Add(caliIcon);
			}
			// Started last, so every control the task reaches through Invoke already exists.
			initialPCT();
	
		}

		private void timer1_Tick(Object sender, EventArgs e)
		{			
			// Disabled on the first tick, so the success step runs once per start.
			timer1.Enabled = false;
			if (speakertoggle == true)
			{				
				_successPlayer.Play();
			}
			laTipInfo.Visible = false;
			for (int i = 0; i < 9; i++)
			{
				_caliIcons[i].Image = pctdemo.Resources.calibrating_11;
			}
		}

		private void timer2_Tick(Object sender, EventArgs e)
		{			
			Point newpos = new Point(0, 0);
			Point prepos = new Point(0, 0);
			// recordHeldTarget increments _activeId before enabling this timer, so _activeId - 1
			// is the target just passed and is at least 0.
			prepos = _pos[_activeId - 1];

			_movingtouchIcon.Visible = true;
			if (_activeId <= 8)
			{
				// The first frame leaves a marker at the passed target and hides the active icon
				// while the moving copy travels.
				if (poscnt == 0) //first
				{
					PictureBox passFullIcons = new PictureBox();
					passFullIcons.Size = new Size(100, 100);
					passFullIcons.Image = pctdemo.Resources.calibrating_1;
					passFullIcons.SizeMode = PictureBoxSizeMode.StretchImage;
					passFullIcons.Location = _pos[_activeId - 1];
					passFullIcons.BackColor = Color.Transparent;
					this.Controls.Add(passFullIcons);

					_touchFullIcons.Add(passFullIcons);

					this._activeTouchIcon.Visible = false;
				}
			
				if (poscnt != KEYFRAMENUMBER)
				{
					poscnt++;

					// Integer linear interpolation; for example, moving from (142,52) to (142,458)
					// at frame 6 gives Y = 52 + 406*6/12 = 255.
					newpos.X = prepos.X + ((_pos[_activeId].X - _pos[_activeId - 1].X) * poscnt / KEYFRAMENUMBER);
					newpos.Y = prepos.Y + ((_pos[_activeId].Y - _pos[_activeId - 1].Y) * poscnt / KEYFRAMENUMBER);
				
					// For targets 2 and 5 the animation stops at frame 10 and snaps to the target;
					// the others run all 12 frames.
					if (_activeId == 2 || _activeId == 5)
					{
						if (poscnt != 10)
						{
							_movingtouchIcon.Location = newpos;
						}
						else
						{
							_activeTouchIcon.Location = _pos[_activeId];
							timer2.Enabled = false;
							_movingtouchIcon.Visible = false;
							_activeTouchIcon.Visible = true;
						}
					}
					else
					{
						if (poscnt != KEYFRAMENUMBER)
						{
							_movingtouchIcon.Location = newpos;
						}
						else
						{
							_activeTouchIcon.Location = _pos[_activeId];
							timer2.Enabled = false;
							_movingtouchIcon.Visible = false;
							_activeTouchIcon.Visible = true;
						}
					}
				}
				else
				{
					timer2.Enabled = false;
					_movingtouchIcon.Visible = false;			
					_activeTouchIcon.Visible = true;
					_activeTouchIcon.Location = _pos[_activeId];		
				}
			}
		}

		private void timer3_Tick(Object sender, EventArgs e)
		{
			timer3.Enabled = false;			
		}

		
		
		private void initialPCT()
		{
			_initialPCT = Task.Factory.StartNew(() =>
			{

				// The loop body runs once, because _doinit is cleared at its end.
				while (_doinit == true)
				{

					for (int i = 0; i < _CurrentMap.Count; i++)
					{
						// Writes an identity calibration (Ax = 1, By = 1, the rest 0) for each
						// mapped screen, so later touches arrive uncalibrated. A failure only
						// shows a dialog, and initialisation goes on.
						bool resetCali = sisResetCaliMcu(i);
						if (!resetCali)
							this.Invoke(new MethodInvoker(() =>
							{
								string MessageBoxText = "Unable to initialize calibration. #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
								QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(MessageBoxText);
								performdialog.ShowDialog();
							}));
					}

					// Mode 1 goes to every device, and the wrapper's tip is switched off;
					// FormClosing undoes both with mode 0 and tipon.
					bool actTouch = sisSetTipOnOffMode(1);
					_hidwin.tipoff();
					if (!actTouch)
						this.Invoke(new MethodInvoker(() =>
						{
							string MessageBoxText = "Unable to activate touch to perform calibration. #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
							QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(MessageBoxText);
							performdialog.ShowDialog();
						}));

					this.Invoke(new MethodInvoker(() =>
					{
						_loadingIcon.Visible = false;
						_loadingIcon.Enabled = false;

						labloading.Visible = false;

						_activeTouchIcon.Visible = true;
						_movingtouchIcon.Visible = true;					
						laTipInfo.Visible = true;
						_speakerIcon.Visible = false;
						_escexitIcon.Visible = true;
						this.BackgroundImage = pctdemo.Resources.calibration_grid;
						this.BackgroundImageLayout = ImageLayout.Center;
						this.Focus();
					}));

					// Cleared only after the UI is revealed, so touches are accepted only once the
					// targets are visible.
					_doinit = false;
				}
			}, TaskCreationOptions.LongRunning);
		}

		private void _hidwin_OnTouch(object sender, TouchEventArgs e)
		{
			 if (!_doinit) //need wait for cali form initial
			{
				foreach (TouchPointDataFormat8byte p in e.Points)
				{
					for (int i = 0; i < _CurrentDev.Count; i++)
					{
						// A point is used only when the current screen's touch path matches a
						// device entry and the point's handle matches that entry's device handle.
						if ((_CurrentMap[CaliIndex].TouchPathString == _CurrentDev[i].TouchScreenpathstring) && (p.HHandle == _CurrentDev[i].DeviceHandle))
						{
							if (p.Flags == TOUCHEVENTF_DOWN)
							{
								CaliForm_Touchdown(p);
							}
							else if (p.Flags == TOUCHEVENTF_MOVE)
							{
								CaliForm_Touchmove(p, CaliIndex);
							}
							else if (p.Flags == TOUCHEVENTF_UP)
							{
								CaliForm_Touchup(p, CaliIndex); //depend on calibration index
							}
						}
					}
				}
			}

		}

		#region CaliForm events
		private void CaliForm_Touchdown(TouchPointDataFormat8byte p)
		{
		}

		/// <summary>
		/// async void: the awaited recordHeldTarget runs without the caller waiting, and any
		/// exception from it is not seen by the caller.
		/// </summary>
		private async void CaliForm_Touchmove(TouchPointDataFormat8byte p, int index)
		{
			if (PctResoultion == DOMAINRESOLUTION)
			{
				// Example: with PctResoultion 4095 and a 1920-pixel-wide screen, TX 2048 becomes
				// (int)(2048 / 4095 * 1920) = 960.
				p.TX = (int)(p.TX / DOMAINRESOLUTION * _CurrentMap[index].ScreenN.BoundWidth);
				p.TY = (int)(p.TY / DOMAINRESOLUTION * _CurrentMap[index].ScreenN.BoundHeight);
			}
			else
			{
				p.TX = (int)(p.TX / LOGIRESOLUTION32K * _CurrentMap[index].ScreenN.BoundWidth);
				p.TY = (int)(p.TY / LOGIRESOLUTION32K * _CurrentMap[index].ScreenN.BoundHeight);
			}		

			if (CalibrateState == 0)
			{
				_calipos.Add(new Point(p.TX, p.TY));

				// The hundredth sample triggers the capture using that sample's position, not an
				// average. Afterwards CalibrateState is 1, so no more samples are added until
				// touch-up.
				if (_calipos.Count >= 100)
				{
					await recordHeldTarget(p.TX, p.TY);
					_calipos.Clear();
				}
			}					
		}

		private void CaliForm_Touchup(TouchPointDataFormat8byte p, int index)
		{
			if(PctResoultion == DOMAINRESOLUTION)
			{
				p.TX = (int)(p.TX / DOMAINRESOLUTION * _CurrentMap[index].ScreenN.BoundWidth);
				p.TY = (int)(p.TY / DOMAINRESOLUTION * _CurrentMap[index].ScreenN.BoundHeight);			
			}
			else
			{
				p.TX = (int)(p.TX / LOGIRESOLUTION32K * _CurrentMap[index].ScreenN.BoundWidth);
				p.TY = (int)(p.TY / LOGIRESOLUTION32K * _CurrentMap[index].ScreenN.BoundHeight);
			}				
			// Touch-up only re-arms capture for the next target and drops the samples of a touch
			// held too briefly. It does not record a point.
			handletouchupforNext(p.TX, p.TY);
		}

		/// <summary>
		/// x and y are not used; the reset lets the next held touch capture, and a touch lifted
		/// before 100 samples records nothing.
		/// </summary>
		private void handletouchupforNext(float x, float y)
		{
			CalibrateState = 0;
			_calipos.Clear();
		}

		/// <summary>
		/// Records the current target's position after a touch has been held for 100 move samples.
		/// CalibrateState 1 blocks further captures until touch-up, or the next screen's start, sets
		/// it back to 0. This gives one capture per touch.
		/// </summary>
		private async Task recordHeldTarget(float x, float y)
		{
			// Both guards keep one capture per touch and none after a screen's last point.
			if (!_isCaliDone && CalibrateState != 1)
			{
				//compute clicked loc in caliPoints[][] array.
				CalibrateState = 1;
				// Dimension 0 holds columns and dimension 1 holds rows, matching
				// generateCaliPtsLocaiton.
				int colCnt = _caliPoints.GetLength(0);
				int rowCnt = _caliPoints.GetLength(1);
				// Column-major: with 3 rows, index 4 is (1,1) and index 5 is (1,2).
				Point clickedLoc = getLocFromIndex(calibrationIndex, colCnt, rowCnt);
				//save the touched loc.
				_caliPoints[clickedLoc.X, clickedLoc.Y].TouchLoc = new PointF(x, y);
				_caliPoints[clickedLoc.X, clickedLoc.Y].IsCalibrated = true;
				this.Invoke(new MethodInvoker(() =>
				{
					if (_activeId == 0)
					{
						laTipInfo.Visible = false;
					}

					// The icon sequence has nine steps, so it lines up with the grid when the
					// setting defines nine points.
					if (_activeId < 8)
					{
						if (speakertoggle == true)
						{
							_tapPlayer.Play();
						}

						_activeId++;
						poscnt = 0;
					
						timer2.Enabled = true;
					}
					else if (_activeId == 8)
					{
						if (speakertoggle == true)
						{
							_caliPlayer.Play();
						}
						
						_activeTouchIcon.Visible = false;

						this.laCali.Visible = true;

						for (int i = 0; i < 9; i++)
						{
							_caliIcons[i].Visible = true;
						}

						this.BackgroundImage = pctdemo.Resources.calibration_grid_none;

						// Eight markers exist by now, because timer2 adds one for each of the
						// eight advances.
						for (int i = 0; i < 8; i++)
						{
							_touchFullIcons[i].Visible = false;
						}
						timer1.Enabled = true;
					}
				}));
				// Incremented only after the point is stored; reaching colCnt * rowCnt means every
				// grid point has been recorded.
				calibrationIndex++;
				//compute new target points.
				if (calibrationIndex == colCnt * rowCnt)
				{
					//save current field.(all CaliPoints)
					_isCaliDone = true;
					// caliDone runs on the thread pool, and the next step waits for the matrices
					// and device writes to finish.
					await Task.Run(new Action(caliDone));

					// Only when the last mapped screen is done does the form show the completion
					// dialog and close; otherwise the next mapped screen starts.
					if (CaliIndex + 1 == _CurrentMap.Count)
					{
						//all screen had finish calibration
						CalibrationDone = 1;

						this.Invoke(new MethodInvoker(() =>
						{
							// Touches are detached while the completion dialog is open, so taps on
							// it do not feed calibration. FormClosing detaches the handler again
							// after it is reattached.
							_hidwin.OnTouch -= new System.EventHandler<CoreSHID.TouchEventArgs>(_hidwin_OnTouch);
							QuavadexCaliFormDummy2 dummy = new QuavadexCaliFormDummy2(_CurrentMap, CaliIndex);
							dummy.Show();
							QuavadexShowDialogForm showdialog = new QuavadexShowDialogForm(true, _hidwin);
							showdialog.Owner = dummy;
							showdialog.ShowDialog(dummy);
							this.Hide();
							dummy.Close();
							this.Activate();
							_hidwin.OnTouch += new System.EventHandler<CoreSHID.TouchEventArgs>(_hidwin_OnTouch);
							Close();
						}));
					}
					else
					{
						_isCaliDone = false;
						// CaliIndex moves to the next screen before the UI thread rebuilds the
						// form for it. CalitrationParameterInitial also resets calibrationIndex
						// and CalibrateState.
						CaliIndex++;
						this.Invoke(new MethodInvoker(() => CalitrationParameterInitial(CaliIndex)));
					}
				}
			}
		}


		
		private void caliDone()
		{
			//1. transfer domain
			double xRatio = PctResoultion / (this.Width - 1);
			double yRatio = PctResoultion / (this.Height - 1);
			_sisCaliPoints = domainTransfer(_caliPoints, xRatio, yRatio);
    
			//2. computer the transfer matrix still in PCT domain
			_hMatrixDict = new Dictionary<int, double[]>();

			foreach (var regionPoint in _regionPoints)
			{

				PointF[] pFromArr = new PointF[4];
				PointF[] pToArr = new PointF[4];
				for (int i = 0; i < 4; i++)
				{
					// Each region's four corners give four screen-to-touch point pairs for the
					// matrix fit.
					pFromArr[i] = _sisCaliPoints[regionPoint.Value[i].X, regionPoint.Value[i].Y].ScreenLoc;
					pToArr[i] = _sisCaliPoints[regionPoint.Value[i].X, regionPoint.Value[i].Y].TouchLoc;
				}

				//pFromArr and pToArr should be already in sequence of 
				//leftUp->leftDown->rightDown->rightUp
				double[] hMatrix = Helper.FindTMatrix(pFromArr, pToArr);
				StringBuilder hMatrixStr = new StringBuilder();
				foreach (var item in hMatrix)
				{
					hMatrixStr.AppendFormat("{0}\t", item);
				}
				
				_hMatrixDict.Add(regionPoint.Key, hMatrix);
            }
			
			//step3. set calibration to pct
			if (_setting.AutoWriteMcu)
			{
				if (_caliSetting.IsSisSetValue)
				{
					sisSetCoordValue(_sisCaliPoints, CaliIndex);
				}

				sisSetCoordParam(CaliIndex);
			}
		}
		#endregion

		#region properties
		public CaliSetting CalibrationSetting
		{
			get { return _caliSetting; }
			// The setter also builds the region map and creates the area-number getter, and it
			// throws if the named class cannot be found.
			set
			{
				_caliSetting = value;
				_regionPoints = mapRegionPoints(_caliSetting);
				Type anGetterType = Helper.FindClassOfInterface<IAreaNumberGetter>(_caliSetting.AreaGetterClassName);
				if (anGetterType == null)
				{
					throw new Exception("AreaGetterClassName not found!!");
				}
				_anGetter = (IAreaNumberGetter)Activator.CreateInstance(anGetterType);
			}
		}

		/// <summary>
		/// Must equal DOMAINRESOLUTION to select the 4095 touch scaling; caliDone uses this value
		/// directly as the device range.
		/// </summary>
		public double PctResoultion { get; set; }
		#endregion


		#region help methods

		/// <summary>
		/// RegionMap[row][col] holds region numbers, and each region becomes its cell's corners as
		/// grid indices (col,row). For example, {{1,2},{3,4}} gives region 2 the corners
		/// (1,0),(1,1),(2,1),(2,0). An R-by-C map therefore needs a grid of C+1 columns and R+1
		/// rows.
		/// </summary>
		private Dictionary<int, Point[]> mapRegionPoints(CaliSetting setting)
		{
			Dictionary<int, Point[]> map = new Dictionary<int, Point[]>();
			for (int row = 0; row < setting.RegionMap.Length; row++)
			{
				for (int col = 0; col < setting.RegionMap[row].Length; col++)
				{
					Point leftUp = new Point(col, row);
					Point leftDown = new Point(col, row + 1);
					Point rightDown = new Point(col + 1, row + 1);
					Point rightUp = new Point(col + 1, row);
					// Dictionary.Add throws on a duplicate region number, or on a 0, because 0 is
					// added below for the whole grid.
					map.Add(setting.RegionMap[row][col], new Point[4] { leftUp, leftDown, rightDown, rightUp });
				}
			}

	

			//add the whole area as region 0
			Point c1 = new Point(0, 0);
			Point c2 = new Point(0, setting.RegionMap.Length);
			Point c3 = new Point(setting.RegionMap[0].Length, setting.RegionMap.Length);
			Point c4 = new Point(setting.RegionMap[0].Length, 0);
			map.Add(0, new Point[4] { c1, c2, c3, c4 });
	

			return map;
		}

		private byte[] StructureToByteArray(Object obj)
		{
			// Copies the struct into unmanaged memory, then back into a managed byte array with
			// its marshalled layout.
			int len = Marshal.SizeOf(obj);
			byte[] arr = new byte[len];
			IntPtr ptr = Marshal.AllocHGlobal(len);
			Marshal.StructureToPtr(obj, ptr, true);
			Marshal.Copy(ptr, arr, 0, len);
			Marshal.FreeHGlobal(ptr);
			return arr;
		}

		private bool sisResetCaliMcu(int index)
		{
			//call dll! //
			if (_CurrentDev.Count == 0)
			{
				return false;
			}

			CaliParameter[] calis = new CaliParameter[1];

			calis[0].Ax = 1;
			calis[0].Bx = 0;
			calis[0].Dx = 0;
			calis[0].Ay = 0;
			calis[0].By = 1;
			calis[0].Dy = 0;
			calis[0].type = 2;
			calis[0].R1 = 0;
			calis[0].R2 = 0;

			CaliparameterContainer para = new CaliparameterContainer();
			int len = Marshal.SizeOf(typeof(CaliParameter));
			byte[] arr = new byte[len];
			IntPtr ptr = Marshal.AllocHGlobal(arr.Length);

			for (int i = 0; i < 1; i++)
			{
				byte[] buffer = StructureToByteArray(calis[i]);
				Array.Copy(buffer, 0, arr, i * len, len);
			}

			Marshal.Copy(arr, 0, ptr, arr.Length);
			para.CaliParameter = ptr;
			para.size = 1; //index 

			// If no device matches, devpathstring keeps its default value.
			for (int i = 0; i < _CurrentDev.Count; i++)
			{
				if (_CurrentMap[index].TouchPathString == this._CurrentDev[i].TouchScreenpathstring)
				{
					para.devpathstring = this._CurrentDev[i].VendorCMDpathstring;
					break;
				}
			}

			var calires = SIS_setCoordinateParam(para);
			var result = false;

			if (calires == 0)
			{
				result = true;
			}
			// Freed after the call returns, so the native side must not keep the pointer.
			Marshal.FreeHGlobal(ptr);

			return result;
		}

		private bool sisSetCoordValue(CaliPoint[,] points, int index)
		{
			int numberOfCols = points.GetLength(0);
			int numberOfRows = points.GetLength(1);
			int total = numberOfCols * numberOfRows;
			int[] points_buf = new int[total * 2];

			int count = 0;

			// Flattens TouchLoc column by column into x,y int pairs, truncating the fractions.
			for (int x = 0; x < numberOfCols; x++)
			{
				for (int y = 0; y < numberOfRows; y++)
				{
					points_buf[count++] = (int)points[x, y].TouchLoc.X;
					points_buf[count++] = (int)points[x, y].TouchLoc.Y;
				}
			}

			// Points are sent in blocks of 9 (18 ints), typed 1, 2 and so on. A 3-by-3 grid gives
			// one block of type 1.
			int[] blockNumbers = new int[total / 9];
			for (int i = 0; i < blockNumbers.Length; i++)
			{
				blockNumbers[i] = i + 1;
			}

			StringBuilder points_buf_str = new StringBuilder();
			points_buf_str.Append("Set Coord type=");
			foreach (int blockNum in blockNumbers)
			{
				points_buf_str.AppendFormat("{0} ", blockNum);
			}
			points_buf_str.Append("value=");
			foreach (int item in points_buf)
			{
				points_buf_str.AppendFormat("{0} ", item);
			}
			points_buf_str.AppendLine();

			int len = Marshal.SizeOf(typeof(CoordinateValue));
			byte[] arr = new byte[len];
			IntPtr ptr = Marshal.AllocHGlobal(arr.Length);

			CoordinateValueContainer CoordValue = new CoordinateValueContainer();

			CoordinateValue[] CoordValueArray = new CoordinateValue[total / 9];

			for (int i = 0; i < total / 9; i++)
			{
				CoordValueArray[i].rawpoint = new int[18];
			}

			for (int i = 0; i < CoordValueArray.Length; i++)
			{
				for (int j = 0; j < 18; j++)
				{
					CoordValueArray[i].rawpoint[j] = points_buf[i * 18 + j];
				}
				CoordValueArray[i].type = blockNumbers[i];
			}

			for (int i = 0; i < total / 9; i++)
			{
				byte[] buffer = StructureToByteArray(CoordValueArray[i]);
				Array.Copy(buffer, 0, arr, i * len, len);
			}

			Marshal.Copy(arr, 0, ptr, arr.Length);

			CoordValue.CoordinateValue = ptr;
			CoordValue.size = 1;

			for (int i = 0; i < _CurrentDev.Count; i++)
			{
				if (_CurrentMap[index].TouchPathString == this._CurrentDev[i].TouchScreenpathstring)
				{
					CoordValue.devpathstring = this._CurrentDev[i].VendorCMDpathstring;
					break;
				}
			}

			var res = SIS_setCoordinateValue(CoordValue);
			var result = false;

			if (res == 0)
			{
				result = true;
			}

			Marshal.FreeHGlobal(ptr);
			return result;
		}
		private bool sisSetCoordParam(int index)
		{
			// Region 0, the whole grid, is left out; regions are read by keys 1 to n.
			int numberOfRegion = _hMatrixDict.Count - 1;
			CaliParameter[] calis = new CaliParameter[numberOfRegion];
			double[] h = new double[16];

			for (int i = 0; i < numberOfRegion; i++)
			{
				double[] hMatrix = _hMatrixDict[i + 1];
				if (hMatrix == null)
				{
					throw new Exception("block index not found!!! Should check setting file.");
				}

				for (int j = 0; j < 16; j++)
					h[j] = hMatrix[j];
				// h[15] scales the matrix; the eight coefficients are divided by it when it is
				// nonzero and used as they are otherwise.
				double s = h[15];
				double Ax, Bx, Dx, Ay, By, Dy, R1;
				double R2;
				if (s != 0)
				{
					Ax = h[0] / s;
					Bx = h[4] / s;
					Dx = h[12] / s;
					Ay = h[1] / s;
					By = h[5] / s;
					Dy = h[13] / s;
					R1 = h[3] / s;
					R2 = h[7] / s;
				}
				else
				{
					Ax = h[0];
					Bx = h[4];
					Dx = h[12];
					Ay = h[1];
					By = h[5];
					Dy = h[13];
					R1 = h[3];
					R2 = h[7];
				}

				calis[i].Ax = Ax;
				calis[i].Bx = Bx;
				calis[i].Dx = Dx;

				calis[i].Ay = Ay;
				calis[i].By = By;
				calis[i].Dy = Dy;
				// The area-number getter chosen by the setting turns each region number into the
				// device's type field.
				calis[i].type = _anGetter.GetNumber(i + 1, numberOfRegion);
				calis[i].R1 = R1;
				calis[i].R2 = R2;
			}

			CaliparameterContainer para = new CaliparameterContainer();
			int len = Marshal.SizeOf(typeof(CaliParameter));
			byte[] arr = new byte[len * numberOfRegion];
			IntPtr ptr = Marshal.AllocHGlobal(numberOfRegion * arr.Length);

			for (int i = 0; i < numberOfRegion; i++)
			{
				byte[] buffer = StructureToByteArray(calis[i]);
				Array.Copy(buffer, 0, arr, i * len, len);
			}

			Marshal.Copy(arr, 0, ptr, arr.Length);
			para.CaliParameter = ptr;
			para.size = numberOfRegion;

			for (int i = 0; i < _CurrentDev.Count; i++)
			{
				if (_CurrentMap[index].TouchPathString == this._CurrentDev[i].TouchScreenpathstring)
				{
					para.devpathstring = this._CurrentDev[i].VendorCMDpathstring;
					break;
				}
			}

			var res = SIS_setCoordinateParam(para); //call dll!
			var result = false;

			if (res == 0)
			{
				result = true;
			}

			Marshal.FreeHGlobal(ptr);

			return result;
		}

		/// <summary>
		/// Sends a bypass command with header 1, 1, 0, 0 and the mode byte to every device's vendor
		/// path. Mode 1 is used before calibration and mode 0 on close. True only when every device
		/// took the command.
		/// </summary>
		private bool sisSetTipOnOffMode(byte mode)
		{
			bool ret = false;
			byte[] SentBuffer = new byte[SENDBUFFERSIZE];
			byte[] RecvBuffer = new byte[RECVBUFFERSIZE];

			for (int i = 0; i < SENDBUFFERSIZE; i++) { SentBuffer[i] = 0; }
			for (int i = 0; i < RECVBUFFERSIZE; i++) { RecvBuffer[i] = 0; }

			SentBuffer[0] = 1;
			SentBuffer[1] = 1;
			SentBuffer[2] = 0;
			SentBuffer[3] = 0;
			SentBuffer[4] = mode;

			// Starts false when there are no devices, so an empty list reports failure.
			bool everyret = _CurrentDev.Count > 0;
			for (int i = 0; i < _CurrentDev.Count; i++)
			{
				string vendorCMDpathstring = this._CurrentDev[i].VendorCMDpathstring;
				ret = SIS_BypassCommand(SentBuffer, vendorCMDpathstring, RecvBuffer) == 0;
				everyret = everyret && ret;
			}
			return everyret;
		}

		private static Point getLocFromIndex(int index, int colCnt, int rowCnt)
		{
			// Example: with 3 rows, index 7 gives column 2, row 1.
			int x = index / rowCnt;
			int y = index % rowCnt;

			return new Point(x, y);
		}


		private static CaliPoint[,] domainTransfer(CaliPoint[,] src, double xRatio, double yRatio)
		{
			int numberOfCols = src.GetLength(0);
			int numberOfRows = src.GetLength(1);
			CaliPoint[,] dest = new CaliPoint[numberOfCols, numberOfRows];

			for (int i = 0; i < numberOfCols; i++)
			{
				for (int j = 0; j < numberOfRows; j++)
				{
					CaliPoint cp = new CaliPoint();
					cp.ScreenLoc = new PointF((float)(src[i, j].ScreenLoc.X * xRatio), (float)(src[i, j].ScreenLoc.Y * yRatio));
					cp.TouchLoc = new PointF((float)(src[i, j].TouchLoc.X * xRatio), (float)(src[i, j].TouchLoc.Y * yRatio));
					dest[i, j] = cp;
				}
			}

			return dest;
		}


		/// <summary>
		/// Positions add up the spacing ratios; for example, ratios {0.05, 0.45, 0.45} on a
		/// 1920-pixel width give x = 96, 960 and 1824. Both ratio arrays need at least as many
		/// entries as the point counts.
		/// </summary>
		private CaliPoint[,] generateCaliPtsLocaiton(CaliSetting set, int width, int height)
		{
			CaliPoint[,] arr = new CaliPoint[set.ColPointCnt, set.RowPointCnt];
			float x = 0f;
			float y = 0f;
			for (int i = 0; i < set.ColPointCnt; i++)
			{
				x += set.ColSpacingRatio[i] * this.Width;
				y = 0f;
				for (int j = 0; j < set.RowPointCnt; j++)
				{
					y += set.RowSpacingRatio[j] * this.Height;
					CaliPoint cp = new CaliPoint();
					cp.ScreenLoc = new PointF(x, y);
					arr[i, j] = cp;
				}
			}

			return arr;
		}
		#endregion


		private void CalitrationParameterInitial(int index)
		{
			this.Hide();
			this.BackgroundImage = pctdemo.Resources.calibration_grid;		
			// Clearing removes every control, so only the controls re-added below remain; the
			// loading and close icons are not restored.
			this.Controls.Clear();

			// Moves the hidden form to the next mapped screen before it is rebuilt.
			WindowsAPI.MoveWindowToMonitor.Run(this, _CurrentMap[index].ScreenN);
			this.laTipInfo.Visible = true;
			foreach (PictureBox icon in _touchFullIcons)
				icon.Dispose();
			foreach (PictureBox icon in _caliIcons)
				icon.Dispose();
			_touchFullIcons.Clear();
			
			this.Controls.Add(_escexitIcon);
			this.Controls.Add(_speakerIcon);
			this.Controls.Add(laCali);
			this.Controls.Add(laTipInfo);

			this._caliIcons = new List<PictureBox>();
			for (int i = 0; i < 9; i++)
			{
				PictureBox caliIcon = new PictureBox();
				caliIcon.Size = new Size(100, 100);
				caliIcon.Image = pctdemo.Resources.Calibrating;
				caliIcon.SizeMode = PictureBoxSizeMode.StretchImage;
				caliIcon.Location = _pos[i];
				caliIcon.BackColor = Color.Transparent;
				caliIcon.Visible = false;
				this._caliIcons.Add(caliIcon);
				this.Controls.Add(this._caliIcons[i]);
				this._caliIcons[i].Visible = false;
			}

			this.laCali.Visible = false;

			this.laTipInfo.Visible = true;

			_activeId = 0;
			this._activeTouchIcon.Visible = true;
			this._activeTouchIcon.Location = _pos[_activeId];

			this._activeTouchIcon.BackColor = Color.Transparent;			
			this.Controls.Add(this._activeTouchIcon);

			this._movingtouchIcon.Location = _pos[_activeId];
			this._movingtouchIcon.BackColor = Color.Transparent;			
			this.Controls.Add(this._movingtouchIcon);
			this._movingtouchIcon.Visible = false;

			// The new size must be set before generateCaliPtsLocaiton, which reads this.Width and
			// this.Height.
			this.Width = (int)_CurrentMap[index].ScreenN.BoundWidth;
			this.Height = (int)_CurrentMap[index].ScreenN.BoundHeight;

			calibrationIndex = 0;
			CalibrateState = 0;
			_caliPoints = generateCaliPtsLocaiton(_caliSetting, this.Width, this.Height);

			this.Show();

		}

		#region Touch events
		private void QuavadexCaliFormSingle_KeyDown(object sender, KeyEventArgs e)
		{
			// Not while initialPCT still runs: it would switch touch off again after FormClosing.
			if (e.KeyCode == Keys.Escape && !_doinit)
			{
				Close();
			}
		}

		private void _escexitIcon_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion
		private void QuavadexCaliFormSingle_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The form stops taking touches before it restores the wrapper tip and sends mode 0 to
			// every device.
			_hidwin.OnTouch -= new System.EventHandler<CoreSHID.TouchEventArgs>(_hidwin_OnTouch);

			_hidwin.tipon();
			bool ret = sisSetTipOnOffMode(0);

			if (!ret)
				this.Invoke(new MethodInvoker(() =>
				{
					string MessageBoxText = "Unable to activate touch following calibration. #Reset Quavadex Wall by holding power button for 15 seconds &until LED flashes RED/GREEN/BLUE, and then release.";
					QuavadexPerformMatchingDialogForm performdialog = new QuavadexPerformMatchingDialogForm(MessageBoxText);
					performdialog.ShowDialog();				
				}));
		}

		

		private void _speakerIcon_Click(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the fixed control positions assume a client area about 1920 pixels
		/// wide.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.laTipInfo = new System.Windows.Forms.Label();
			this.laCali = new System.Windows.Forms.Label();
			this.labloading = new System.Windows.Forms.Label();
			this._loadingIcon = new System.Windows.Forms.PictureBox();
			this._escexitIcon = new System.Windows.Forms.PictureBox();
			this._speakerIcon = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.timer3 = new System.Windows.Forms.Timer(this.components);
			this._CloseIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this._loadingIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._escexitIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._speakerIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._CloseIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// laTipInfo
			// 
			this.laTipInfo.Font = new System.Drawing.Font("Open Sans", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.laTipInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(204)))));
			this.laTipInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.laTipInfo.Location = new System.Drawing.Point(251, 97);
			this.laTipInfo.Name = "laTipInfo";
			this.laTipInfo.Size = new System.Drawing.Size(282, 28);
			this.laTipInfo.TabIndex = 0;
			this.laTipInfo.Text = "Touch and hold to calibrate";
			this.laTipInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// laCali
			// 
			this.laCali.Font = new System.Drawing.Font("Open Sans", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.laCali.ForeColor = System.Drawing.Color.Black;
			this.laCali.Location = new System.Drawing.Point(900, 588);
			this.laCali.Name = "laCali";
			this.laCali.Size = new System.Drawing.Size(120, 28);
			this.laCali.TabIndex = 1;
			this.laCali.Text = "Calibrating";
			this.laCali.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labloading
			// 
			this.labloading.Font = new System.Drawing.Font("Open Sans", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labloading.ForeColor = System.Drawing.Color.Black;
			this.labloading.Location = new System.Drawing.Point(900, 653);
			this.labloading.Name = "labloading";
			this.labloading.Size = new System.Drawing.Size(120, 36);
			this.labloading.TabIndex = 2;
			this.labloading.Text = "Loading";
			this.labloading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _loadingIcon
			// 
			this._loadingIcon.Location = new System.Drawing.Point(861, 408);
			this._loadingIcon.Name = "_loadingIcon";
			this._loadingIcon.Size = new System.Drawing.Size(200, 200);
			this._loadingIcon.TabIndex = 3;
			this._loadingIcon.TabStop = false;
			this._loadingIcon.Visible = false;
			// 
			// _escexitIcon
			// 
			this._escexitIcon.Location = new System.Drawing.Point(1842, 19);
			this._escexitIcon.Name = "_escexitIcon";
			this._escexitIcon.Size = new System.Drawing.Size(59, 56);
			this._escexitIcon.TabIndex = 4;
			this._escexitIcon.TabStop = false;
			this._escexitIcon.Click += new System.EventHandler(this._escexitIcon_Click);
			// 
			// _speakerIcon
			// 
			this._speakerIcon.Enabled = false;
			this._speakerIcon.Location = new System.Drawing.Point(1876, 964);
			this._speakerIcon.Name = "_speakerIcon";
			this._speakerIcon.Size = new System.Drawing.Size(32, 32);
			this._speakerIcon.TabIndex = 5;
			this._speakerIcon.TabStop = false;
			this._speakerIcon.Visible = false;
			// 
			// _CloseIcon
			// 
			this._CloseIcon.Enabled = false;
			this._CloseIcon.Location = new System.Drawing.Point(1876, 19);
			this._CloseIcon.Name = "_CloseIcon";
			this._CloseIcon.Size = new System.Drawing.Size(25, 25);
			this._CloseIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._CloseIcon.TabIndex = 6;
			this._CloseIcon.TabStop = false;
			this._CloseIcon.Visible = false;
			// 
			// QuavadexCaliFormSingle
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ClientSize = new System.Drawing.Size(1920, 997);
			this.Controls.Add(this._CloseIcon);
			this.Controls.Add(this._speakerIcon);
			this.Controls.Add(this._escexitIcon);
			this.Controls.Add(this.laCali);
			this.Controls.Add(this._loadingIcon);
			this.Controls.Add(this.labloading);
			this.Controls.Add(this.laTipInfo);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "QuavadexCaliFormSingle";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "QuavadexCaliFormSingle";
			this.TopMost = true;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuavadexCaliFormSingle_FormClosing);
			this.Load += new System.EventHandler(this.QuavadexCaliFormSingle_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuavadexCaliFormSingle_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this._loadingIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._escexitIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._speakerIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._CloseIcon)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
