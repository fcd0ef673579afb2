/*
 * A Windows Forms tray application that shows state read from the SmartPin registry key as a
 * notify icon with a tooltip. The constructor reads the initial state and draws the icon, and then
 * a timer calls updateValuesFromReg followed by updateIcon on every tick. The four menu display
 * items switch which figure the tooltip shows and refresh right away. The registry reader and the
 * painter share their state through the fields trayState, numericDisplay, percent, displayValue
 * and units, so a read must come before each paint for the tooltip to be current. Program.Main
 * either starts the client application for a dashboard restart or runs a single tray instance
 * guarded by a named mutex.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ServiceProcess = System.ServiceProcess;
using IntelPAL = Intel.SmartPinLib.Reg;
using System.IO;
using Microsoft.Win32;
using System.Security.Principal;


namespace SmartPinSysTray
{
    public partial class SmartPinTray : Form
    {
        /// <summary>
        /// Chooses the icon and tooltip in updateIcon; the registry readers here only ever set
        /// Unconfigured, Idle or Pinned.
        /// </summary>
        enum iconState
        {
            Unconfigured,
            Idle,
            Transferring,
            Pinned,
            Error
        };

        /// <summary>
        /// Chooses both the registry value read into displayValue and the suffix that updateIcon
        /// adds; DisplaySpaceFull maps to the "SpaceUsed" value.
        /// </summary>
        enum textState
        {
            DisplayPercentFull,
            DisplayPercentFree,
            DisplaySpaceFull,
            DisplaySpaceFree
        };

        // Data members
        iconState trayState;
        /// <summary>
        /// The four menu handlers set this, and it starts as DisplayPercentFull to match the
        /// PercentFull item, which the designer marks as checked.
        /// </summary>
        textState numericDisplay;
        /// <summary>
        /// Stays null until updateValuesFromReg first succeeds, because InitializeSmartPin reads
        /// only percent; the first Pinned tooltip is therefore just the suffix, since null
        /// concatenates as empty.
        /// </summary>
        private string displayValue;
        /// <summary>
        /// Starts as "0", so a failed or skipped read leaves the tray Idle rather than Pinned. In
        /// the Pinned state updateIcon parses it as a number.
        /// </summary>
        string percent = "0";
        /// <summary>
        /// Only read for the two space displays and placed in front of STR_USED or STR_FREE; while
        /// it is still null it adds nothing.
        /// </summary>
        private string units;

        /// <summary>
        /// Replaced on each launch, so it only refers to the most recently started client process.
        /// </summary>
        private System.Diagnostics.Process pinningApp;

        /// <summary>
        /// The designer already makes the form minimized and keeps it off the taskbar; Hide also
        /// keeps the window out of sight, leaving only the tray icon.
        /// </summary>
        public SmartPinTray()
        {           
            InitializeComponent();
            InitializeSmartPin();

            // Hide form window.
            this.Hide();         
        }

        /// <summary>
        /// Sets the menu texts, reads the acceptance flag and, if it is set, reads PercentFull to
        /// choose between Idle and Pinned; it then paints once and starts polling.
        /// </summary>
        private void InitializeSmartPin()
        {
            launchSmartPinToolStripMenuItem.Text = SmartPinSysTrayStrings.STR_APPLAUNCH;
            exitToolStripMenuItem.Text = SmartPinSysTrayStrings.STR_EXIT;

            // Set up displays
            SpaceFree.CheckOnClick = true;
            SpaceFree.Text = SmartPinSysTrayStrings.STR_SPACE_FREE;
            SpaceUsed.CheckOnClick = true;
            SpaceUsed.Text = SmartPinSysTrayStrings.STR_SPACE_USED;
            PercentFree.CheckOnClick = true;
            PercentFree.Text = SmartPinSysTrayStrings.STR_PERCENT_FREE;
            PercentFull.CheckOnClick = true;
            PercentFull.Text = SmartPinSysTrayStrings.STR_PERCENT_FULL;

            // Matches the checked PercentFull item, so the first tooltip agrees with the menu.
            numericDisplay = textState.DisplayPercentFull;

            // Check to see if we have been configured
            bool eulaAccepted = false;

            try
            {
                RegistryKey rk = IntelPAL.SmartPinRegistry.GetSmartPinKey(true);
                string keyname = "AcceptedEula";
                // If the key or the value cannot be read, eulaAccepted keeps false and the tray
                // starts as Unconfigured.
                IntelPAL.SmartPinRegistry.GetBoolValue(rk, keyname, ref eulaAccepted);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Exception message: {0}, source: {1}", ex.Message, ex.Source));
            }


            if (!eulaAccepted)
            {
                trayState = iconState.Unconfigured;
            }
            else
            {
                // get initial state.
                try
                {
                    RegistryKey rk = IntelPAL.SmartPinRegistry.GetSmartPinKey(true);
                    string keyname = "PercentFull";
                    IntelPAL.SmartPinRegistry.GetStringValue(rk, keyname, ref percent);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("Exception message: {0}, source: {1}", ex.Message, ex.Source));
                }

                // This is an exact string test: "0" gives Idle, while "0.0" or "" give Pinned,
                // which updateIcon then parses as 0 and shows viz_0_pr.
                if (percent == "0")
                {
                    trayState = iconState.Idle;
                }
                else
                {
                    trayState = iconState.Pinned;
                }
            }

            // Update the icon based on assumed state.
            updateIcon(trayState, numericDisplay);
            // Started only after the first paint; InitializeComponent sets no interval, so the
            // Windows Forms default of 100 ms applies.
            RegReadTimer.Start();
        }

        // Updates the local tray state variables and the variables used for display.
        private void updateValuesFromReg()
        {
            // Get the state.
            try
            {
                // Everything runs in one try block, so an exception part way through leaves the
                // fields that were not yet read as they were; for example, a failed display read
                // keeps the old displayValue while percent is already new.
                RegistryKey rk = IntelPAL.SmartPinRegistry.GetSmartPinKey(true);
                bool eulaAccepted = false;
                string keyname = "AcceptedEula";
                IntelPAL.SmartPinRegistry.GetBoolValue(rk, keyname, ref eulaAccepted);

                if (eulaAccepted)
                {
                    // Get state on whole
                    keyname = "PercentFull";
                    IntelPAL.SmartPinRegistry.GetStringValue(rk, keyname, ref percent);

                    if (percent == "0")
                    {
                        trayState = iconState.Idle;
                    }
                    else
                    {
                        trayState = iconState.Pinned;
                    }

                    // Get state on numericDisplay
                    switch (numericDisplay)
                    {
                        case textState.DisplayPercentFree:
                            keyname = "PercentFree";
                            break;
                        case textState.DisplaySpaceFree:
                            keyname = "SpaceFree";
                            // The units are read before the figure, so for the space displays the
                            // tooltip reads as displayValue, then units, then the suffix.
                            IntelPAL.SmartPinRegistry.GetStringValue(rk, "SpaceFreeUnits", ref units);
                            break;
                        case textState.DisplaySpaceFull:
                            keyname = "SpaceUsed";
                            IntelPAL.SmartPinRegistry.GetStringValue(rk, "SpaceUsedUnits", ref units);
                            break;
                        case textState.DisplayPercentFull:
                            keyname = "PercentFull";
                            break;
                    }

                    // For DisplayPercentFull this reads the same "PercentFull" value again, this
                    // time into displayValue.
                    IntelPAL.SmartPinRegistry.GetStringValue(rk, keyname, ref displayValue);
                }
                else
                {
                    // percent and displayValue are left as they were, but updateIcon shows no
                    // numbers for Unconfigured.
                    trayState = iconState.Unconfigured;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Exception message: {0}, source: {1}", ex.Message, ex.Source));
            }
        }
                
        //
        // update icon with icon and visuals appropriate to state.
        private void updateIcon(iconState iState, textState tState)
        {
            // Starting with the percent-full text means that a textState not listed below still
            // yields a usable suffix.
            string statetext = SmartPinSysTrayStrings.STR_PERCENT_FULL;

            switch (tState)
            {
                case textState.DisplayPercentFull:
                    statetext = SmartPinSysTrayStrings.STR_PERCENT_FULL;
                    break;
                case textState.DisplayPercentFree:
                    statetext = SmartPinSysTrayStrings.STR_PERCENT_FREE;
                    break;
                case textState.DisplaySpaceFull:
                    statetext = units + SmartPinSysTrayStrings.STR_USED;
                    break;
                case textState.DisplaySpaceFree:
                    statetext = units + SmartPinSysTrayStrings.STR_FREE;
                    break;
            }
            switch (iState)
            {
                case iconState.Unconfigured:
                    SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_unconfig;
                    SmartPinIcon.Text = SmartPinSysTrayStrings.STR_UNCONFIGURED;
                    break;
                case iconState.Idle:
                    SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_idle;
                    // The Idle tooltip always puts "0" in front of the current suffix, whatever
                    // display is selected; with SpaceFree it reads "0", then units, then STR_FREE.
                    SmartPinIcon.Text = "0" + statetext;
                    break;
                case iconState.Transferring:
                    SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_transfer;
                    SmartPinIcon.Text = SmartPinSysTrayStrings.STR_TRANSFERRING;
                    break;
                case iconState.Pinned:
                    // When percent is null, the case ends without change and the previous icon and
                    // tooltip stay.
                    if (percent != null)
                    {
                        // Text that is not a number, such as empty text, counts as 0.
                        // The bands are: below 25 shows viz_0_pr, 25 to 49 shows viz_25_pr, 50 to 74
                        // shows viz_50_pr, 75 to 94 shows viz_75_pr, and 95 or more shows
                        // viz_idle.
                        double value;
                        Double.TryParse(percent, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                        if (value < 25)
                        {
                            SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_0_pr;
                        }
                        else if (value < 50)
                        {
                            SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_25_pr;
                        }
                        else if (value < 75)
                        {
                            SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_50_pr;
                        }
                        else if (value < 95)
                        {
                            SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_75_pr;
                        }
                        else
                        {
                            SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_idle;
                        }

                        // For example, with PercentFree selected and a stored "40", the tooltip is
                        // "40" followed by STR_PERCENT_FREE, while the icon band still comes from
                        // percent.
                        SmartPinIcon.Text = displayValue + statetext;
                    }
                    break;
                case iconState.Error:
                    SmartPinIcon.Icon = SmartPinSysTray.Properties.Resources.viz_error;
                    SmartPinIcon.Text = SmartPinSysTrayStrings.STR_ERROR;
                    break;
            }
        }

        //
        // When the tray icon is double clicked, the SmartPin window is openned       
        private void SmartPinIcon_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // The client is looked up relative to the tray's current directory, and a launch
                // that fails is only traced.
                pinningApp = new System.Diagnostics.Process();
                pinningApp.StartInfo.WorkingDirectory = System.IO.Directory.GetCurrentDirectory();
                pinningApp.StartInfo.FileName = SmartPinSysTrayStrings.STR_APPNAME;
                pinningApp.Start();
                
            }
            catch (Exception ex)
            {              
                Trace.WriteLine(string.Format("Exception message: {0}, source: {1}", ex.Message, ex.Source));
            }
        }
        
        //
        // Exit SmartPin application.
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing the form given to Application.Run ends the message loop, so Main returns and
            // the process exits.
            Close();
        }

        //
        // Launch SmartPin application.
        private void launchSmartPinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This repeats the double-click launch, so both ways of starting the client behave
                // the same.
                pinningApp = new System.Diagnostics.Process();
                pinningApp.StartInfo.WorkingDirectory = System.IO.Directory.GetCurrentDirectory();
                pinningApp.StartInfo.FileName = SmartPinSysTrayStrings.STR_APPNAME;
                pinningApp.Start();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Exception message: {0}, source: {1}", ex.Message, ex.Source));
            }
        }

        //
        // Set a flag that indicates how to display visualizations
        private void SpaceFree_Click(object sender, EventArgs e)
        {
            // CheckOnClick toggles only the clicked item, so the handler sets all four to keep
            // exactly one checked, including when the clicked item was already checked.
            PercentFull.Checked = false;
            PercentFree.Checked = false;
            SpaceUsed.Checked = false;
            SpaceFree.Checked = true;

            numericDisplay = textState.DisplaySpaceFree;
            // Reading and painting here shows the new figure at once instead of waiting for the
            // next tick.
            updateValuesFromReg();
            updateIcon(trayState, numericDisplay);
        }
        
        //
        // Set a flag that indicates how to display visualizations
        private void PercentFull_Click(object sender, EventArgs e)
        {
            // This sets all four items to keep exactly one checked, as in SpaceFree_Click.
            PercentFull.Checked = true;
            PercentFree.Checked = false;
            SpaceUsed.Checked = false;
            SpaceFree.Checked = false;

            numericDisplay = textState.DisplayPercentFull;
            updateValuesFromReg();
            updateIcon(trayState, numericDisplay);
        }
        
        //
        // Set a flag that indicates how to display visualizations.
        private void PercentFree_Click(object sender, EventArgs e)
        {
            PercentFull.Checked = false;
            PercentFree.Checked = true;
            SpaceUsed.Checked = false;
            SpaceFree.Checked = false;

            // After the flag is set, the same read and paint follow as in the other display
            // handlers.
            numericDisplay = textState.DisplayPercentFree;
            updateValuesFromReg();
            updateIcon(trayState, numericDisplay);
        }
        
        //
        // Set a flag that indicates how to display visualizations.
        private void SpaceUsed_Click(object sender, EventArgs e)
        {
            PercentFull.Checked = false;
            PercentFree.Checked = false;
            SpaceUsed.Checked = true;
            SpaceFree.Checked = false;

            // DisplaySpaceFull makes updateValuesFromReg read "SpaceUsed" and "SpaceUsedUnits".
            numericDisplay = textState.DisplaySpaceFull;
            updateValuesFromReg();
            updateIcon(trayState, numericDisplay);
        }

        private void RegReadTimer_Tick(object sender, EventArgs e)
        {
            // The read has to come before the paint, because updateIcon uses only the fields it
            // fills.
            updateValuesFromReg();
            updateIcon(trayState, numericDisplay);
        }

        private void RegistryThread_DoWork(object sender, DoWorkEventArgs e)
        {
        }


    } // class SmartPinTray


    // Main program - starts a SmartPin client tray
    static class Program
    {
        /// <summary>
        /// The static field keeps the mutex referenced for as long as the process runs, so the
        /// instance name stays held until exit.
        /// </summary>
        static System.Threading.Mutex sysTrayMutex;

        /// <summary>
        /// Windows Forms needs the main thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A Win32Exception, such as one raised when the client executable cannot be started,
            // ends Main quietly, while other exceptions are not caught. A first argument that
            // merely contains STARTDASHBOARD takes the dashboard path, which starts the client
            // from the stored application path and exits without showing the tray.
            try
            {
                // Check if its a restart from DASHBOARD.
                if ((args != null) && (args.Length > 0) && args[0].Contains("STARTDASHBOARD"))
                {
                    // Launch SmartpinClient.exe to continue dashboard utility configuration.
                    RegistryKey rk = IntelPAL.SmartPinRegistry.GetSmartPinKey(true);
                    string keyname = IntelPAL.SmartPinRegistry.SMARTPIN_APPLICATIONPATH_KEY;
                    string appPath = null;
                    IntelPAL.SmartPinRegistry.GetStringValue(rk, keyname, ref appPath);

                    System.Diagnostics.Process pinningApp = new System.Diagnostics.Process();
                    if (pinningApp != null)
                    {
                        pinningApp.StartInfo.WorkingDirectory = appPath;
                        pinningApp.StartInfo.FileName = SmartPinSysTrayStrings.STR_APPNAME;
                        pinningApp.Start();
                    }
                }
                else
                {
                    // Don't allow *MULTIPLE* SysTray instances at load.
                    // Get tray instance name.
                    bool createdNew;
                    // initiallyOwned is true, so the first process holds the name; a later process
                    // gets createdNew false and returns without showing a second icon.
                    sysTrayMutex = new System.Threading.Mutex(true, "SmartpinTrayInstance", out createdNew);
                    if (createdNew)
                    {
                        // Launch the visual configuration experience
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new SmartPinTray());
                    }
                }
            }
            catch (Win32Exception)
            {
                
            }
        }

    } // class Program
}
