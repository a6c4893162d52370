/*
 * Runs the launcher window of a calibration tool: on load it lists displays and touch devices,
 * loads XML settings, reads the controller's firmware ID through an external batch file, and uses
 * that ID to pick the coordinate resolution and two calibration setting files. It then checks the
 * stored display-to-touch mapping and hides the second calibration tool and the brush tool when
 * the mapping does not fit the devices found. Tool clicks open the matching, calibration or remap
 * forms, or an external pen program, and hide this form while they run. _setting, _CurrentMap,
 * type_resolution, _hidwin and both device finders are shared by all tools. Load must set _setting
 * before any log call, and must run prepareButtonSetting before setButton.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Reflection ;
using Microsoft.Win32;

namespace Microsoft.Samples.Touch.MTScratchpadWMTouch
{
    #region quavadex cls
    public partial class WelcomeForm : Form
    {
        /// <summary>
        /// Created in WelcomeForm_Load with this form's window handle, and passed on to the
        /// matching, calibration and remap forms.
        /// </summary>
        private CoreSHID.CoreSHidWin _hidwin;
        /// <summary>
        /// Its displaylist holds the displays found at load. It is filled once in WelcomeForm_Load,
        /// and chkMapping and every tool read that same snapshot.
        /// </summary>
        private Findscreen _findscreen;
        /// <summary>
        /// Its pctdevlist holds the touch devices found at load. Each entry carries the vendor
        /// command path used by SIS_BypassCommand and the touch path compared in chkMapping.
        /// </summary>
        private Finddevice _finddevice;
        /// <summary>
        /// Filled only by button1_Click, one entry per screen in Screen.AllScreens.
        /// </summary>
        private List<ScreenPropertyItem> screenarray;

        /// <summary>
        /// Full-scale coordinate values. 4095 is the default and also what findpctfwid returns on
        /// any failure; 8191 is picked when the second firmware ID character is an uppercase
        /// letter.
        /// </summary>
        const double DOMAINRESOLUTION = 4095;
        const double DOMAINRESOLUTION_8K = 8191;
        /// <summary>
        /// findpctfwid requires FWIDHEADER in the line read from fwid.log. If the line contains
        /// FWIDNOFOUND instead, the result is Pct_NF.
        /// </summary>
        const string FWIDHEADER = "ROM Firmware Id ";
        const string FWIDNOFOUND = "same ";
        /// <summary>
        /// Sizes of the send and receive buffers that sisSetTipOnOffMode and getautodetectversion
        /// hand to SIS_BypassCommand.
        /// </summary>
        const int SENDBUFFERSIZE = 60;
        const int RECVBUFFERSIZE = 52;
        /// <summary>
        /// Set through a ref parameter by findpctfwid, then given to the calibration and remap
        /// forms as the PCT resolution.
        /// </summary>
        private double type_resolution;
        /// <summary>
        /// Base file names, without ".xml", of the two calibration setting files.
        /// prepareButtonSetting chooses them and setButton reads them.
        /// </summary>
        private string _settingbtn1;
        private string _settingbtn2;
        /// <summary>
        /// Loaded by setButton. A field stays null when its file is missing or cannot be read, and
        /// picCalibrateTool2_Click returns early when _caliBtn2 is null.
        /// </summary>
        private CaliSetting _caliBtn1;
        private CaliSetting _caliBtn2;
        /// <summary>
        /// Loaded by readXml at the start of WelcomeForm_Load. log reads SaveLog from it, so log
        /// must not run before this is assigned.
        /// </summary>
        private myXml _setting;
        /// <summary>
        /// Path of the log file, under the relative "log" folder. It is fixed once when the form
        /// loads.
        /// </summary>
        private string _logfilename;

        /// <summary>
        /// Copies of the aim images with the setting's ShowString drawn on them. They stay null
        /// when the matching setting failed to load, so the hover, press and leave handlers would
        /// then set a null image.
        /// </summary>
        private Image cal1Icon;
        private Image cal1Hover;
        private Image cal1Press;
        private Image cal2Icon;
        private Image cal2Hover;
        private Image cal2Press;

        /// <summary>
        /// Starts as _setting.MatchMap and is replaced after a successful matching. chkMapping
        /// validates it, and the calibration and remap forms receive it.
        /// </summary>
        List<MatchMappping> _CurrentMap;

        /// <summary>
        /// Native entry points in coretronic_sp_88.dll, called with the cdecl convention.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateParam(CaliparameterContainer CaliBufferContainer);

        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_setCoordinateValue(CoordinateValueContainer CoordinateBufferContainer);
        
        /// <summary>
        /// Sends sentBuffer to the device at devPath and fills receivedBuffer. Callers in this form
        /// treat a return value of 0 as success.
        /// </summary>
        [DllImport("coretronic_sp_88.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SIS_BypassCommand(Byte[] sentBuffer, string devPath, Byte[] receivedBuffer);

        /// <summary>
        /// Result codes of findpctfwid. Only OK lets it go on to pick a resolution and a matching
        /// item.
        /// </summary>
        private enum ErrCode:int
        {
            OK = 0,
            File_NF = 1,
            FwID_NF = 2,
            Pct_NF = 3,
            IdStr_Err = 4,
            Fsubid_Err = 5,
            Res_Err = 6,
        }
        /// <summary>
        /// Message text for each error code. OK has no entry, and prepareButtonSetting only looks
        /// up codes other than OK.
        /// </summary>
        Dictionary<ErrCode, string> ErrString = new Dictionary<ErrCode, string> { {ErrCode.File_NF, "Execution files to read ID were not found!" },
                                                                                    { ErrCode.FwID_NF,"Fw ID header error"},
                                                                                    { ErrCode.Pct_NF,"PCT was not found!"},
                                                                                    {ErrCode.IdStr_Err,"ID string length error!" },
                                                                                    { ErrCode.Fsubid_Err,"Fw ID error"},
                                                                                    {ErrCode.Res_Err, "Resoultion setting error" }};

        /// <summary>
        /// Set to the TransferName of calibration setting 2 after that calibration dialog closes.
        /// </summary>
        private string _lastTransferFuncName = string.Empty;
        /// <summary>
        /// Field initializers run before the constructor. Every image loads from a "pic" folder
        /// relative to the current working directory, and Image.FromFile throws if a file is
        /// missing, so the form cannot be built without them.
        /// </summary>
        Image helpIcon = Image.FromFile(Path.Combine("pic", "help.png"));
        Image helpHover = Image.FromFile(Path.Combine("pic", "help1.png"));
        Image helpPress = Image.FromFile(Path.Combine("pic", "help2.png"));
        Image closeIcon = Image.FromFile(Path.Combine("pic", "exit.png"));
        Image closeHover = Image.FromFile(Path.Combine("pic", "exit1.png"));
        Image closePress = Image.FromFile(Path.Combine("pic", "exit2.png"));
        Image brushIcon = Image.FromFile(Path.Combine("pic", "brush1.png"));
        Image brushHover = Image.FromFile(Path.Combine("pic", "brush3.png"));
        Image brushPress = Image.FromFile(Path.Combine("pic", "brush4.png"));
        Image penIcon = Image.FromFile(Path.Combine("pic", "pen1.png"));
        Image penHover = Image.FromFile(Path.Combine("pic", "pen3.png"));
        Image penPress = Image.FromFile(Path.Combine("pic", "pen4.png"));
        Image calIcon = Image.FromFile(Path.Combine("pic", "aim.png"));
        Image calHover = Image.FromFile(Path.Combine("pic", "aim1.png"));
        Image calPress = Image.FromFile(Path.Combine("pic", "aim2.png"));
        Image matchIcon = Image.FromFile(Path.Combine("pic", "match1.png"));
        Image matchHover = Image.FromFile(Path.Combine("pic", "match3.png"));
        Image matchPress = Image.FromFile(Path.Combine("pic", "match2.png"));
        /// <summary>
        /// Parsed from the firmware ID by findpctfwid and shown in the help box. They stay empty
        /// when parsing stops before the tokens are split.
        /// </summary>
        string _taskID = string.Empty;
        string _fwID = string.Empty;
        string _fwNo = string.Empty;
        string _fwName = string.Empty;
        string _fwAutoDetectVersion = string.Empty;
        /// <summary>
        /// Pairs of task ID and firmware name read from FWName.xml. findpctfwid searches this list,
        /// so it must be loaded before prepareButtonSetting runs.
        /// </summary>
        List<FwIdName> _listFwIdName;   
        public WelcomeForm()
        {
            InitializeComponent();
        }

        private void WelcomeForm_Load(object sender, EventArgs e)
        {
            //set find all touch and display devices
            _findscreen = new Findscreen();
            // Both device lists are filled here, once. Every count check and device lookup later
            // in this form uses these snapshots.
            _findscreen.getscreen();
            _finddevice = new Finddevice();
            _finddevice.getdevicefunction();

            System.Diagnostics.Debug.WriteLine(String.Format("screen : {0}, pct : {1}" , _findscreen.displaylist.Count , _finddevice.pctdevlist.Count));
            _hidwin = new CoreSHID.CoreSHidWin(this.Handle, false, 0, 0);
            _hidwin.tipon();
            // Side length, in pixels, of each of the four tool pictures placed below.
            int picxy = 100;
            DateTime _dateTime=DateTime.Now;

            // One log file per start minute, on the 24-hour clock.
            _logfilename = Path.Combine("log", String.Format("Log{0:yyyy}{0:MM}{0:dd}-{0:HH}{0:mm}.txt", _dateTime));

            // Must come first: SaveLog, Use3PtDraw, FwIdItems and MatchMap are all read from
            // _setting, and log depends on it.
            _setting = readXml();
            // Width and Left are assigned again further down no matter what this flag says.
            if (_setting.Use3PtDraw)
            {
                Width= 304;
                picExitButton.Left = this.Width - 23;
                picHelpButton.Left=this.Width - 45;
                picBrandPlace.Left = Width / 2 - picBrandPlace.Width / 2;
                Left = Screen.PrimaryScreen.Bounds.Width / 2 - Width / 2;
            }

            // File.AppendAllText in log does not create folders, so the "log" folder is made here
            // whenever logging is on.
            if(_setting.SaveLog && !Directory.Exists("log"))
            {
                Directory.CreateDirectory("log");
            }
            log(string.Format("PCT Calibration : {0}\r\n", Application.ProductVersion));
            log(string.Format("OS : {0} {1}bits\r\n", OSFriendlyName(), Environment.Is64BitOperatingSystem ? "64" : "32"));

            _listFwIdName = Helper.ReadXML<List<FwIdName>>("FWName.xml");
            // Sets _settingbtn1, _settingbtn2 and type_resolution. setButton, on the next lines,
            // needs the two setting names.
            prepareButtonSetting();
            // Leaves _fwAutoDetectVersion empty when no touch device was found or the command
            // fails.
            getautodetectversion();
            setButton();
            //==============check user mapping =
            _CurrentMap = _setting.MatchMap;
            // Any nonzero code hides the second calibration tool and the brush tool. Code 1 means
            // no mapping is stored; codes 2 to 5 mean the stored mapping no longer fits the
            // devices found.
            int check_result = chkMapping();
            if (check_result != 0)
            {
                if (check_result == 1)
                    MessageBox.Show("No matching data,\r\nPlease Match !!", "Warning", MessageBoxButtons.OK);
                else
                    MessageBox.Show("Matching is changed,\r\nPlease Match again!!", "Warning", MessageBoxButtons.OK);
                picCalibrateTool2.Enabled = false;
                picCalibrateTool2.Visible = false;
                picBrushTool.Enabled = false;
                picBrushTool.Visible = false;
            }
            picHelpButton.Image = helpIcon;
            picExitButton.Image = closeIcon;
            picBrushTool.Image = brushIcon;
            picMatchingTool.Image = matchIcon;
            picPenTool.Image = penIcon;
            // The pen tool is hidden and disabled on every load.
            picPenTool.Visible = false;
            picPenTool.Enabled = false;

            picBrandPlace.Image = Image.FromFile(Path.Combine("pic" , "brand.png"));
            // Fixed at 304 by 400 and centred on the primary screen. For a 1920 by 1080 screen,
            // Left = 960 - 152 = 808 and Top = 540 - 200 = 340.
            Width=  304;
            Height= 400;
            this.Left = Screen.PrimaryScreen.Bounds.Width / 2 - this.Width / 2;
            this.Top = Screen.PrimaryScreen.Bounds.Height / 2 - this.Height / 2;


            // With a 304 by 400 form this gives 284 by 150 (400 / 4 + 50), and the next lines
            // centre it at Left = 152 - 142 = 10.
            picBrandPlace.Size = new Size(this.Width - 20, this.Height / 4 +50);
            picBrandPlace.SizeMode = PictureBoxSizeMode.StretchImage;
            picBrandPlace.Left = Width / 2 - picBrandPlace.Width / 2;


            picCalibrateTool.Size = new Size(picxy, picxy);
            picCalibrateTool.SizeMode = PictureBoxSizeMode.StretchImage;
            picCalibrateTool.Left = 2;
            // Top keeps the designer's picBrandPlace.Top of 11, so all four tools sit at 400 - 100
            // - 11 = 289. Their Left values chain to 2, 102, 202 and 302.
            picCalibrateTool.Top = this.Height - 100-picBrandPlace.Top;

            picCalibrateTool2.Size = new Size(picxy, picxy);
            picCalibrateTool2.SizeMode = PictureBoxSizeMode.StretchImage;
            picCalibrateTool2.Left = picCalibrateTool.Left + picCalibrateTool.Width;
            picCalibrateTool2.Top = this.Height - 100-picBrandPlace.Top;


            picBrushTool.Size = new Size(picxy, picxy);
            picBrushTool.SizeMode = PictureBoxSizeMode.StretchImage;
            picBrushTool.Left = picCalibrateTool2.Left + picCalibrateTool2.Width;
            picBrushTool.Top = this.Height - 100-picBrandPlace.Top;

            picPenTool.Size = new Size(picxy, picxy);
            picPenTool.SizeMode = PictureBoxSizeMode.StretchImage;
            picPenTool.Left = picBrushTool.Left + picBrushTool.Width;
            picPenTool.Top = this.Height - 100-picBrandPlace.Top;

            // The help and exit buttons are 20 by 20 at Top 2. With Width 304, help sits at Left
            // 259 and exit at Left 281.
            int xy = 20;
            picHelpButton.Size = new Size(xy, xy);
            picHelpButton.SizeMode = PictureBoxSizeMode.StretchImage;
            picHelpButton.Left = this.Width - 45;
            picHelpButton.Top = 2;
            

            picExitButton.Size = new Size(xy, xy);
            picExitButton.SizeMode = PictureBoxSizeMode.StretchImage;
            picExitButton.Left = this.Width - 23;
            picExitButton.Top = 2;

        }

        /// <summary>
        /// Loads the two calibration settings and draws each setting's ShowString onto copies of
        /// the aim icon's normal, hover and press images. A failed or missing file is reported in a
        /// message box and leaves that button's setting and images null.
        /// </summary>
        void setButton()
        {
            // Resolved from the application base directory, not the working directory. For
            // example, "4P" becomes <base>\setting\4P.xml.
            string cal1cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"setting", _settingbtn1) + ".xml";
            string cal2cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setting", _settingbtn2) + ".xml";
            if (File.Exists(cal1cfg))
            {
                try
                {
                    _caliBtn1 = Helper.ReadXML<CaliSetting>(cal1cfg);
                    cal1Icon = addSetText(calIcon, _caliBtn1.ShowString);
                    cal1Hover = addSetText(calHover, _caliBtn1.ShowString);
                    cal1Press = addSetText(calPress, _caliBtn1.ShowString);
                    picCalibrateTool.Image = cal1Icon;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Read calibration setting1 error!\n{0}", ex.Message));
                }
            }
            else
                MessageBox.Show(string.Format("Setting of calibration button1 is not found!{0}", _settingbtn1));
            System.Diagnostics.Debug.WriteLine("calibration setting-1=" + cal1cfg);


            if (File.Exists(cal2cfg))
            {
                try
                {

                    _caliBtn2 = Helper.ReadXML<CaliSetting>(cal2cfg);
                    cal2Icon = addSetText(calIcon, _caliBtn2.ShowString);
                    cal2Hover = addSetText(calHover, _caliBtn2.ShowString);
                    cal2Press = addSetText(calPress, _caliBtn2.ShowString);
                    picCalibrateTool2.Image = cal2Icon;
                }

                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Read calibration setting2 error!\n{0}", ex.Message));
                }
             }
            else
                MessageBox.Show(string.Format("Setting of calibration button2 is not found!{0}", _settingbtn2));
        }
            
        /// <summary>
        /// Picks the two calibration setting names from the FwIdItems entry that matches the
        /// controller's task ID. It falls back to the "default" entry, and then to 4P and 9P.
        /// </summary>
        void prepareButtonSetting()
        {
            //read and get fw id
            var pctid = readFwId();

            System.Diagnostics.Debug.WriteLine("reading pct =" + pctid);
            int foundindex = -1;
            // Also sets type_resolution. findpctfwid first resets foundindex to -1 and only sets
            // it after every check passes, so any error code leads to the fallback below.
            var check_result = findpctfwid(pctid, _setting.FwIdItems, ref type_resolution, ref foundindex);
            if (check_result != ErrCode.OK)
            {
                string msg = "Error";
                // The error text only goes to debug output. Startup goes on with the fallback
                // setting names and resolution.
                ErrString.TryGetValue(check_result, out msg);
                System.Diagnostics.Debug.WriteLine(msg);
            }
            else
                System.Diagnostics.Debug.WriteLine("No Error");
            if (foundindex == -1)
            {
                // Takes the first entry whose IdentityString is exactly "default". readXml puts
                // the built-in list, which contains such an entry, into place only when the
                // settings file lists no items.
                for (int i = 0; i < _setting.FwIdItems.Count; i++)
                {
                    if (_setting.FwIdItems[i].IdentityString == "default")
                    {
                        foundindex = i;
                        break;
                    }
                }
            }
            if (foundindex == -1)
            {
                // Reached only when no entry matched and none is named "default".
                _settingbtn1 = "4P";
                _settingbtn2 = "9P";
                return;
            }

            _settingbtn1 = _setting.FwIdItems[foundindex].SettingButton1;
            _settingbtn2 = _setting.FwIdItems[foundindex].SettingButton2;
            
            System.Diagnostics.Debug.WriteLine("resolution ={0}", type_resolution);
        }

        /// <summary>
        /// Set Tip Mode
        /// </summary>
        /// <param name="mode">All tip mode on:1 off:0)</param>
        /// <returns></returns>
        bool sisSetTipOnOffMode(byte mode)
        {
            bool ret = false;
            Byte[] sentBuffer = new Byte[SENDBUFFERSIZE];
            Byte[] receivedBuffer = new Byte[RECVBUFFERSIZE];

            //==== clear buffer
            for (int loop = 0; loop < SENDBUFFERSIZE; ++loop)
                sentBuffer[loop] = 0;

            for (int loop = 0; loop < RECVBUFFERSIZE; loop++)
                receivedBuffer[loop] = 0;

            // Four header bytes (command type 1, code 0x01, both sub fields 0), followed by the
            // mode byte. The rest of the 60-byte buffer stays zero.
            sentBuffer[0] = 1;      // IAPCmdType
            sentBuffer[1] = 0x01;   // IAPCmdCode
            sentBuffer[2] = 0x00;   // SubCmdType
            sentBuffer[3] = 00;     // SubCmdCode
            sentBuffer[4] = mode;

            // The same command goes to every touch device. ret only reflects the last device's
            // result, and it stays false when the list is empty.
            for (int pctloop = 0; pctloop < this._finddevice.pctdevlist.Count; pctloop++) 
            {
                String VendorCMDpath = this._finddevice.pctdevlist[pctloop].VendorCMDpathstring;
                ret = SIS_BypassCommand(sentBuffer, VendorCMDpath, receivedBuffer) == 0;
            }
            return ret;
        }


        /// <summary>
        /// Sends command type 0x02 to the first touch device only. On success, byte 0 of the reply
        /// is stored as decimal text and shown in the help box.
        /// </summary>
        void getautodetectversion()
        {

            Byte[] cmd = new Byte[5];
            cmd[0] = 0;
            cmd[1] = 0x02;//ADV TYPE
            cmd[2] = 0;
            cmd[3] = 0;
            cmd[4] = 0;
            if (this._finddevice.pctdevlist.Count == 0)
                return;
            string VendorCMDpath = this._finddevice.pctdevlist[0].VendorCMDpathstring;
            Byte[] buffer = new Byte[RECVBUFFERSIZE];
            var result = SIS_BypassCommand(cmd, VendorCMDpath, buffer) == 0;
            if (result)
                _fwAutoDetectVersion = buffer[0].ToString();
        }


        /// <summary>
        /// 0  :  mapp is OK
        /// 1 no map
        /// 2 Number Not equal
        /// 3 Null Device or touch
        /// 4 could Not find Display
        /// 5 ::could Not find touch
        /// 
        /// </summary>
        /// <returns></returns>
        int chkMapping()
        {
            // The stored mapping must match the devices found: equal counts of 2 to 4 for map
            // entries, displays and touch devices, every entry with a display and a touch path,
            // each display size present, and each touch path found exactly once. For example, 3
            // map entries with 2 displays returns 2.
            int MapNum = _CurrentMap.Count;
            int displaynum = _findscreen.displaylist.Count;
            int touchnum = _finddevice.pctdevlist.Count;
            if (MapNum <= 0)
            {
                return 1; //no map
            }
            if ((MapNum != displaynum) || (MapNum != touchnum)   //Number of device  not  Equal
                || (MapNum < 2) || (displaynum < 2) || (touchnum < 2)  //==  Number of device  <2
                || (touchnum > 4) || (displaynum > 4)             //  Number of device  >4
                )
            {
                return 2; //Number Not equal
            }

            //=============================
            for (int i = 0; i < MapNum; i++)
            {
                var Display = _CurrentMap[i].ScreenN;
                var touchpath = _CurrentMap[i].TouchPathString;
                if ((Display == null) || (touchpath == null))
                {
                    return 3;// Null Device or touch 
                }

                //==== find Display
                var findcount = 0;
                for (int x1 = 0; x1 < displaynum; x1++)
                {
                    // A display counts as found when any current display has the same width and
                    // height. Two screens of the same size therefore both match either entry.
                    if ((Display.BoundHeight == _findscreen.displaylist[x1].BoundHeight)
                        && (Display.BoundWidth == _findscreen.displaylist[x1].BoundWidth))
                    {
                        findcount++;
                    }
                }
                if (findcount <= 0)
                {
                    return 4;// could Not find Display
                }


                //==== find touch
                findcount = 0;
                for (int x1 = 0; x1 < touchnum; x1++)
                {
                    if (touchpath == _finddevice.pctdevlist[x1].TouchScreenpathstring)
                    {
                        findcount++;
                    }
                }
                // Zero matches and duplicate paths both give 5.
                if (findcount != 1)//touch 1 mapping to 1 display
                {
                    return 5;// could Not find touch
                }
            }
            return 0;
        }



        private void picExitButton_Click(object sender, EventArgs e)
        {
            Close();

        }

        private void picHelpButton_Click(object sender, EventArgs e)
        {
                Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Build counts the days since 1 January 2000, and Revision the two-second steps since
            // midnight.
            DateTime CompileDate = new DateTime(2000, 1, 1).AddDays(v.Build).AddSeconds(v.Revision * 2);

            string fwId;
            // Takes three characters starting at index 1 of the ID and number joined together. For
            // example, "1A" and "03" give "1A03", which shows as "A03". The joined text needs at
            // least 4 characters, or Substring throws.
            if (string.IsNullOrEmpty(_fwID))
                fwId = string.Empty;
            else
                fwId = (_fwID + _fwNo).Substring(1,3);

            MessageBox.Show(string.Format("PCT Calibration Tool V{0}.{1} {2:yyyy}{2:MM}{2:dd}\r\nTask ID : {3}\r\nFW ID : {4}\r\nType : {5}\r\nADV : {6}", v.Major, v.Minor, CompileDate, _taskID, fwId, _fwName, _fwAutoDetectVersion));
        }

        private void picCalibrateTool_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Do you really want to do calibration","Important",MessageBoxButtons.YesNo);
        }

        private void picMatchingTool_Click(object sender, EventArgs e)
        {
            // The warning branch is taken when the counts differ, or when both are under 2. Only
            // the other branch reaches the matching dialog, after the Yes prompt.
            if ((_findscreen.displaylist.Count != _finddevice.pctdevlist.Count)
                ||( (_finddevice.pctdevlist.Count<2)
                &&(_findscreen.displaylist.Count < 2)
                )
                )
            {
                if (MessageBox.Show("Screen and PCT numbers are not the same or less than 2", "Warning", MessageBoxButtons.OK) != DialogResult.OK)
                {
                    return;
                }       
            }
            else
            {
                // Only a Yes answer opens the matching form. No leaves the current mapping and
                // tools as they are.
                if (MessageBox.Show("Do you really want to do Matching", "Important", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                QuavadexMatchForm dialog = new QuavadexMatchForm(_setting, _findscreen.displaylist, _finddevice.pctdevlist, _hidwin);
                // Hidden while the modal matching dialog runs, and shown again afterwards whatever
                // the result.
                this.Hide();
                dialog.ShowDialog();

                //==== chk the result
                if (dialog.mapsuccess == true)
                {
                    // Both fields get the dialog's list. Later chkMapping calls, and forms that
                    // receive _setting, see the new mapping. A failed matching leaves both
                    // unchanged.
                    _CurrentMap = dialog._CurrentMap;

                    _setting.MatchMap = dialog._CurrentMap;

                    //:    enable  calibration & brush  buttons
                    picCalibrateTool2.Enabled = true;
                    picCalibrateTool2.Visible = true;
                    picBrushTool.Enabled = true;
                    picBrushTool.Visible = true;
                }
                
                Show();
            }
        }

        private void picCalibrateTool2_Click(object sender, EventArgs e)
        {
            // Null when setting 2 was missing or could not be read in setButton.
            if(_caliBtn2==null)
                return;
            QuavadexCaliForm dialog = new QuavadexCaliForm(_setting, _hidwin, _findscreen.displaylist, _finddevice.pctdevlist,_CurrentMap);
            this.Hide();
            // Both properties are set before ShowDialog so that the dialog has them when it
            // starts.
            dialog.CalibrationSetting = _caliBtn2;
            dialog.PctResoultion = type_resolution;
            dialog.ShowDialog();

            Show();
            // Read after the dialog closes.
            _lastTransferFuncName = _caliBtn2.TransferName;
        }

        private void picBrushTool_Click(object sender, EventArgs e)
        {

            // Checks the current _CurrentMap against the device lists captured at load. Only code
            // 0 opens the remap form.
            int check_result = chkMapping();
            if (check_result == 0)
            {

                //--  Set Tip On        
                sisSetTipOnOffMode(0x01);

                this.Hide();
                RemapTouchinjectForm dialog = new RemapTouchinjectForm(_CurrentMap, _finddevice.pctdevlist, _hidwin);
                dialog.PCTResolution = this.type_resolution;

                // Not modal: the form hides itself to the tray, which would end a modal dialog.
                dialog.FormClosed += delegate { this.Show(); };
                // Returns at once. This form stays hidden until the remap form closes.
                dialog.Show();
            }
            else
            {
                // Shows only the bare chkMapping code, or "d" for any other value, before the
                // general warning.
                switch (check_result)
                {
                    case 1:
                        MessageBox.Show("1");
                        break;
                    case 2:
                        MessageBox.Show("2");
                        break;
                    case 3:
                        MessageBox.Show("3");
                        break;
                    case 4:
                        MessageBox.Show("4");
                        break;
                    case 5:
                        MessageBox.Show("5");
                        break;
                    default:
                        MessageBox.Show("d");
                        break;
                }
                if (MessageBox.Show("Current setting is not matched with matching result", "Warning", MessageBoxButtons.OK) != DialogResult.OK)
                {
                    return;
                }
            }
        }

        private void picPenTool_Click(object sender, EventArgs e)
        {
            Hide();
            // The external program is looked up in the current working directory. When it is
            // missing, or Use3PtDraw is off, the form just hides and shows again.
            if (_setting.Use3PtDraw && File.Exists("pct.activepen.exe"))
            {
                call3PtDraw();
            }
            Show();
        }

        private void call3PtDraw()
        {
            Process drawTestProg = new Process();
            drawTestProg.StartInfo.FileName = "pct.activepen.exe";
            drawTestProg.Start();
            // Blocks the UI thread until the program exits. Only then does picPenTool_Click show
            // the form again.
            drawTestProg.WaitForExit();
        }

        /// <summary>
        /// Returns a new bitmap owned by the caller and leaves src unchanged. Text is drawn in
        /// 20-point bold black Arial at pixel (160, 180) of the image, so its place on screen
        /// scales with the StretchImage picture box.
        /// </summary>
        private Bitmap addSetText(Image src, string text)
        {
            Bitmap dest = new Bitmap(src);
            Font fontToUse = new Font("Arial", 20, FontStyle.Bold);
            SolidBrush brushToUse = new SolidBrush(Color.Black);
            using (Graphics g = Graphics.FromImage(dest))
            {
                g.DrawString(text, fontToUse, brushToUse, new Point(160, 180));
            }
            fontToUse.Dispose();
            brushToUse.Dispose();
            return dest;
        }

        //read from pct 
        private string readFwId()
        {
            // Deleted first so that a file left from an earlier run is never read as this run's
            // result. File.Delete does not throw when the file is absent.
            System.IO.File.Delete("fwid.log");
            // If either helper is missing or writes no output, the result is an empty string, which
            // findpctfwid reports as File_NF.
            if (File.Exists("GetFirmwareId.exe") && File.Exists("chkid.bat"))
            {
                Process p = new Process();

                // Runs the batch file in a hidden window and waits for it. The batch is expected
                // to leave its result in fwid.log.
                p.StartInfo.FileName = "chkid.bat";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
                if (!File.Exists("fwid.log"))
                    return string.Empty;
                string s;
                StreamReader sr = new StreamReader("fwid.log");
                // Only the first line is used. An empty file gives null, which findpctfwid treats
                // like an empty string.
                s = sr.ReadLine();
                sr.Close();

                return s;
            }

            return string.Empty;

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="idstring">from pct</param>
        /// <param name="itemsDef">current definitions</param>
        /// <param name="resolution">resoultion for caliibration</param>
        /// <param name="itemDefIndex">item</param>
        /// <returns></returns>
        private ErrCode findpctfwid(string idstring, List<FwIdItem> itemsDef, ref double resolution,ref int itemDefIndex)
        {
            log(string.Format("FW ID = {0}\r\n", idstring));
            resolution = DOMAINRESOLUTION;
            itemDefIndex = -1;

            if (string.IsNullOrEmpty(idstring))
                return ErrCode.File_NF;
            if (idstring.Contains(FWIDNOFOUND))
                return ErrCode.Pct_NF;
            if (idstring.Contains(FWIDHEADER) == false)
                return ErrCode.FwID_NF;
            // The whole line must be exactly 54 characters long.
            if (idstring.Length != 54)
                return ErrCode.IdStr_Err;

            // Takes everything after the first "=". If there is no "=", IndexOf returns -1 and the
            // whole line is kept.
            string pct_id_string = idstring.Substring(idstring.IndexOf("=") + 1, idstring.Length - idstring.IndexOf("=") - 1);
            string[] ids = pct_id_string.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Tokens 8 and 9 form the task ID, token 10 is the firmware ID, and token 11 is the
            // firmware number.
            if (ids.Length != 12)
                return ErrCode.IdStr_Err;
            // Each token's text is copied as it is. For example, tokens "17" and "51" give the task
            // ID "1751".
            string pctTaskid = ids[8] + ids[9];
            string pctFWid = ids[10];
            string pctFWno = ids[11];
            string fwSubId = pctFWid.Substring(0, 1);
            string fwName="";
            // When several names share the task ID, the last one wins. With no match, the name
            // stays empty.
            foreach (FwIdName item in _listFwIdName)
            {
                if (item.ID == pctTaskid)
                {
                    fwName = item.Name;
                }
            }

            // Stored before the sub-ID and resolution checks, so the help box shows the parsed IDs
            // even when those checks fail.
            _fwName = fwName;
            _taskID = pctTaskid;
            _fwID = pctFWid;
            _fwNo = pctFWno;

            // The first character of the firmware ID must be "1", or the result is Fsubid_Err.
            if (fwSubId.Contains("1") == false)
                    return ErrCode.Fsubid_Err;

            string resolution_flag = pctFWid.Substring(1, 1);
            // A non-ASCII character becomes "?" (63), which falls through to Res_Err.
            byte[] ascii = Encoding.ASCII.GetBytes(resolution_flag);
            int iascii = ascii[0];

            // 65 to 90 are "A" to "Z" and select 8191. 48 is "0" and selects 4095. Anything else
            // is Res_Err.
            if ((iascii > 64) && (iascii < 91))
            { resolution = DOMAINRESOLUTION_8K; }
            else if (iascii == 48)
            { resolution = DOMAINRESOLUTION; }
            else
                return ErrCode.Res_Err;
            //=====search custom item=======================
            {
                int x;
                for (x = 0; x < itemsDef.Count; x++)
                {
                    // Plain substring match against the comma list. Task ID "1751" matches
                    // "1751,A01,1750,A01". The last matching item wins.
                    if (itemsDef[x].IdentityString.Contains(pctTaskid))
                    {
                        itemDefIndex = x;
                    }
                }

            }
            return ErrCode.OK;
        }

        /// <summary>
        /// Reads PCTUtility.xml from a fixed folder under the common application data folder. A
        /// missing file yields the built-in defaults, and a file with no FwIdItems gets the
        /// built-in item list.
        /// </summary>
        private myXml readXml()
        {
            var defConfig=defaultXml();
            string settingfile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Quavadex", "Quavadex Wall utility", "PCTUtility.xml");
            if (!File.Exists(settingfile))
            {
                return defConfig;
            }
            
            myXml s = Helper.ReadXML<myXml>(settingfile);
            if(s.FwIdItems.Count==0)
            {
                s.FwIdItems = defConfig.FwIdItems;
            }

            return s;
        }

        private myXml defaultXml()
        {
            // Built-in settings used when no settings file exists. Besides the pen values set
            // here, other fields keep whatever myXml's constructor gives them.
            myXml s = new myXml();
            s.penWidth = 3;
            s.enableSimulation = false;
            s.smoothMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            s.enhanceSmoothMode = false;

            List<FwIdItem> list = new List<FwIdItem>();
            // The "default" entry is the fallback that prepareButtonSetting picks when no task ID
            // matches.
            list.Add(new FwIdItem()
            {
                IdentityString = "default",
                SettingButton1 = "4P",
                SettingButton2 = "9P",
            });
            // For each later entry, findpctfwid searches the IdentityString for the task ID. A
            // match selects that entry's two setting names.
            list.Add(new FwIdItem()
            {
                IdentityString = "1420,01,1399,03,1419,01,1454,02,1462,02,1456,03,1457,02," +
                                  "1567,01,1538,01,1595,01,1594,01,1511,01",
                SettingButton1 = "4P",
                SettingButton2 = "9P",
            });
            list.Add(new FwIdItem()
            {
                IdentityString = "1657,A01,1455,A01,1678,A03,1709,A03,1752,A01",
                SettingButton1 = "4P",
                SettingButton2 = "9P",
            });
            list.Add(new FwIdItem()
            {
                IdentityString = "1751,A01,1750,A01",
                SettingButton1 = "9P",
                SettingButton2 = "36P",
            });
            list.Add(new FwIdItem()
            {
                IdentityString = "1749,A03,1679,A1",
                SettingButton1 = "36P",
                SettingButton2 = "72P",
            });
            s.FwIdItems = list;

            return s;
        }

        /// <summary>
        /// Appends msg to the file named at load, but only when SaveLog is on. Lines carry their
        /// own "\r\n" endings.
        /// </summary>
        private void log(string msg)
        {
            
            if (_setting.SaveLog == false)
            {
                System.Diagnostics.Debug.WriteLine("Not log"+_setting.SaveLog.ToString());

                return;
            }
            System.Diagnostics.Debug.WriteLine("Log data" + _setting.SaveLog.ToString());

            // Creates the file on first use. The "log" folder must already exist, which
            // WelcomeForm_Load makes sure of when SaveLog is true.
            System.IO.File.AppendAllText(_logfilename,  msg);
        }

        /// <summary>
        /// Each tool picture cycles through three images: hover sets the hover image, mouse down
        /// the pressed one, and leave restores the normal one. MouseUp handlers do nothing, so the
        /// pressed image stays until the pointer leaves.
        /// </summary>
        private void picHelpButton_MouseHover(object sender, EventArgs e)
        {
            picHelpButton.Image = helpHover;
        }

        private void picHelpButton_MouseDown(object sender, MouseEventArgs e)
        {
            picHelpButton.Image = helpPress;
        }

        private void picHelpButton_MouseLeave(object sender, EventArgs e)
        {
            picHelpButton.Image = helpIcon;
        }

        private void picHelpButton_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void picExitButton_MouseDown(object sender, MouseEventArgs e)
        {
            picExitButton.Image = closePress;
        }

        private void picExitButton_MouseHover(object sender, EventArgs e)
        {
            picExitButton.Image = closeHover;
        }

        private void picExitButton_MouseLeave(object sender, EventArgs e)
        {
            picExitButton.Image = closeIcon;
        }

        private void picExitButton_MouseUp(object sender, MouseEventArgs e)
        {
            
        }

        private void picPenTool_MouseEnter(object sender, EventArgs e)
        {
        }

        private void picPenTool_MouseHover(object sender, EventArgs e)
        {
            picPenTool.Image = penHover;
        }

        private void picPenTool_MouseLeave(object sender, EventArgs e)
        {
            picPenTool.Image = penIcon;
        }

        private void picPenTool_MouseDown(object sender, MouseEventArgs e)
        {
            picPenTool.Image = penPress;
        }

        private void picBrushTool_MouseHover(object sender, EventArgs e)
        {
            picBrushTool.Image = brushHover;
        }

        private void picBrushTool_MouseLeave(object sender, EventArgs e)
        {
            picBrushTool.Image = brushIcon;
        }

        private void picBrushTool_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void picBrushTool_MouseDown(object sender, MouseEventArgs e)
        {
            picBrushTool.Image = brushPress;
        }


        /// <summary>
        /// Uses images built in setButton from calibration setting 2. They are null when that
        /// setting failed to load.
        /// </summary>
        private void picCalibrateTool2_MouseHover(object sender, EventArgs e)
        {
            picCalibrateTool2.Image = cal2Hover;
        }


        private void picCalibrateTool2_MouseDown(object sender, MouseEventArgs e)
        {
            picCalibrateTool2.Image = cal2Press;
        }

        private void picCalibrateTool2_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void picCalibrateTool2_MouseLeave(object sender, EventArgs e)
        {
            picCalibrateTool2.Image = cal2Icon;
        }

        private void picCalibrateTool_MouseLeave(object sender, EventArgs e)
        {
            picCalibrateTool.Image = cal1Icon;
        }

        private void picCalibrateTool_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void picCalibrateTool_MouseDown(object sender, MouseEventArgs e)
        {
            picCalibrateTool.Image = cal1Press;
        }
        
        private void picCalibrateTool_MouseHover(object sender, EventArgs e)
        {
            picCalibrateTool.Image = cal1Hover;
        }

        private void picMatchingTool_MouseDown(object sender, MouseEventArgs e)
        {
            picMatchingTool.Image = matchPress;
        }

        private void picMatchingTool_MouseHover(object sender, EventArgs e)
        {
            picMatchingTool.Image = matchHover;
        }

        private void picMatchingTool_MouseLeave(object sender, EventArgs e)
        {
            picMatchingTool.Image = matchIcon;
        }

        /// <summary>
        /// KeyPreview is on, so this form sees keys before its controls. Escape closes the form,
        /// and every key is marked handled with its key press suppressed.
        /// </summary>
        private void WelcomeForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }


        /// <summary>
        /// Returns empty text when the key cannot be opened or reading throws. A value that is
        /// missing comes back as null from GetValue.
        /// </summary>
        public string HKLM_GetString(string path, string key)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(path);
                if (rk == null) return "";
                return (string)rk.GetValue(key);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Prefixes "Microsoft " unless ProductName already starts with it, and appends the service
        /// pack text after a space when present. For example, "Windows 10 Pro" with no CSDVersion
        /// gives "Microsoft Windows 10 Pro".
        /// </summary>
        public  string OSFriendlyName()
        {
            string ProductName = HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
            string CSDVersion = HKLM_GetString(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CSDVersion");
            if (ProductName != "")
            {
                return (ProductName.StartsWith("Microsoft") ? "" : "Microsoft ") + ProductName +
                            (CSDVersion != "" ? " " + CSDVersion : "");
            }
            return "";
        }

        /// <summary>
        /// Brings the form back from the tray and hides the tray icon again.
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            Show();
            notifyIcon1.Visible = false;
        }

        /// <summary>
        /// The tray menu's "Exit" item, which closes the form just like the exit button.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            screenarray = new List<ScreenPropertyItem>();
            int 監視器數量 = 0;
            //列舉系統中所有螢幕
            foreach (System.Windows.Forms.Screen sc in Screen.AllScreens)
            {
                ScreenPropertyItem scp = new ScreenPropertyItem();                
                // The counter is increased before it is stored, so the first screen gets number 1.
                scp.ScreenNumber = 監視器數量 = 監視器數量 + 1;
                scp.DeviceName = sc.DeviceName;
                scp.BoundWidth = sc.Bounds.Width;
                scp.BoundHeight = sc.Bounds.Height;
                scp.iSPrimaryScreen = sc.Primary;
                screenarray.Add(scp);
            }
        }
        #endregion
    }
}
