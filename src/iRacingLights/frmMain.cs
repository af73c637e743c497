/*
 * Drives one brightness byte over a serial port from the car's position on the lap, as reported by
 * the iRacing SDK, using a 1000-slot table indexed by tenths of a percent of lap distance. A 15 ms
 * timer polls the SDK and derives the current slot. In playback (status 1) it interpolates between
 * neighbouring slots and writes the byte only when it changes. In capture (status 2) digit keys
 * store levels at the current slot; saving fills the gaps between recorded slots, and loading
 * rescales the file's values and opens the port.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using iRSDKSharp;

namespace iRacingLights
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// The port is opened only when a light file is loaded, and closed on unload or when the
        /// form closes.
        /// </summary>
        static SerialPort SP = new SerialPort("COM3", 9600, Parity.None, 8);
        iRacingSDK sdk = new iRacingSDK();
        byte[] send=new byte[1];
        /// <summary>
        /// During capture, 255 marks a slot with no recorded value; after a load it holds the
        /// output levels.
        /// </summary>
        byte[] bright = new byte[1000];
        double pct = 0;
        byte oldsend;
        int current;
        /// <summary>
        /// 0 means idle, 1 playback, 2 capturing.
        /// </summary>
        int status;
        /// <summary>
        /// Besides the label text, this lets the timer restore the mode after the SDK reconnects,
        /// because a dropped connection resets status to 0.
        /// </summary>
        string statusSuffix;
        public frmMain()
        {
            InitializeComponent();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if(sdk.IsConnected())
            {
                if(cmbStart.Enabled==false && cmbLoad.Text=="Load light file...") cmbStart.Enabled = true;
                // After a reconnect, the suffix tells which mode was active before the drop.
                if(status==0 && statusSuffix!="") status = statusSuffix==" - Capturing" ? 2 : 1;
                // For example, a LapDistPct of 0.4567 gives pct 456.7 and current 456.
                pct=Convert.ToDouble(sdk.GetData("LapDistPct"))*1000;
                current = Convert.ToInt16(Math.Truncate(pct));
                lblStatus.Text = "Connected to the iRacing API - @ " + current + statusSuffix;
                if(status==1) {
                    // This blends slot current with the next slot, and slot 999 wraps to slot 0.
                    // With bright[456]=100, bright[457]=120 and pct 456.7, the result is
                    // (100+0.7*20)*1.1 = 125.4, which becomes 125. Values are capped at 255.
                    if (current < 999) send[0] = Convert.ToByte(Math.Min(255, (bright[current] + (pct - current) * (bright[current + 1] - bright[current]))*1.1));
                    else send[0] = Convert.ToByte(Math.Min(255, (bright[current] + (pct - current) * (bright[0] - bright[current]))*1.1));
                    // Only changed values are written, so the port is not sent a byte on every 15
                    // ms tick.
                    if (send[0]!=oldsend)
                    {
                        SP.Write(send, 0, 1);
                        oldsend = send[0];
                    }
                }
            }
            else
            {
                // While disconnected, successive ticks alternate between shutting the SDK down and
                // starting it up again.
                if(sdk.IsInitialized)
                {
                    sdk.Shutdown();
                    status = 0;
                    lblStatus.Text = "Idle...";
                    if (cmbStart.Enabled == true) cmbStart.Enabled = false;
                }
                else
                {
                    sdk.Startup();
                    status = 0;
                    lblStatus.Text = "Idle...";
                    if (cmbStart.Enabled == true) cmbStart.Enabled = false;
                }
            }
        }
        private void frmMain_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < 1000; i++)
                bright[i] = 255;
            status = 0;
            oldsend = 0;
            statusSuffix = "";
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(SP.IsOpen==true)
            {
                // A final 0 is sent before closing so the light is left dark.
                send[0] = 0;
                SP.Write(send, 0, 1);
                SP.Close();
            }
        }

        private void frmMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(status==2) {
                if (e.KeyChar < '0' || e.KeyChar > '9') return;
                // A digit d stores d*10, so '7' stores 70.
                byte brnow= Convert.ToByte((Convert.ToInt16(e.KeyChar) - 48) *10);
                bright[current] = brnow;
                lstRec.Items.Add("@ "+current+" - Value: "+brnow);
            }
        }

        /// <summary>
        /// Fills each run of unrecorded (255) slots between two recorded slots with a straight
        /// line. With bright[10]=20 and bright[14]=60, slots 11 to 13 become 30, 40 and 50. Slots
        /// before the first recorded value stay 255, and so do those after the last, because the
        /// loop stops when no later recorded slot exists.
        /// </summary>
        private void InterpolateValues()
        {
            int i, j = 0, over, value = 0;
            double incr;

            for (i = 0; i < 1000; i++)
            {
                if (i != 999)
                {
                    if (bright[i] != 255)
                    {
                        j = 1;
                        while (bright[i + j] == 255 && i + j != 999) j++;
                        if (bright[i + j] == 255) break;
                        value = bright[i + j];
                        incr = (double)(value - bright[i]) / j;
                        for (over = 1; over <= j; over++) bright[i + over] = Convert.ToByte(bright[i] + incr * over);
                        bright[i + j] = (byte)value;
                        // After the loop's i++, the next pass starts at the run's right endpoint,
                        // which begins the next segment.
                        i = i + j - 1;
                    }
                }
            }
        }
        private void cmbStart_Click(object sender, EventArgs e)
        {
            int i;

            // The button toggles capture on and off; starting a capture clears the table and the
            // list of recorded inputs.
            if(cmbStart.Text=="Start capturing")
            {
                for(i=0;i<1000;i++) bright[i]=255;
                lstRec.Items.Clear();
                statusSuffix = " - Capturing";
                cmbStart.Text = "Stop capturing";
                cmbLoad.Enabled = false;
                cmbSave.Enabled = false;
                status = 2;
            }
            else
            {
                statusSuffix = "";
                cmbStart.Text = "Start capturing";
                cmbSave.Enabled = true;
                cmbLoad.Enabled = true;
                status = 0;
            }
        }

        private void cmbSave_Click(object sender, EventArgs e)
        {
            string[] write = new string[1000];
            DialogResult dr = sfd.ShowDialog();
            int i;
            if (sfd.FileName != "" && dr == System.Windows.Forms.DialogResult.OK)
            {
                InterpolateValues();
                for (i = 0; i < 1000; i++)
                {
                    // Slots that are still unrecorded are saved as 0.
                    if(bright[i]==255) bright[i] = 0;
                    write[i] = Convert.ToString(bright[i]);
                }
                File.WriteAllLines(sfd.FileName, write);
                MessageBox.Show("File successfully saved!", "Save", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        private void cmbLoad_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            string[] lines;
            int i;

            if (cmbLoad.Text == "Load light file...")
            {
                dr = ofd.ShowDialog();
                if (ofd.FileName != "" && dr == System.Windows.Forms.DialogResult.OK)
                {
                    cmbLoad.Text = "Unload lights and stop";
                    cmbSave.Enabled = false;
                    cmbStart.Enabled = false;
                    lines = File.ReadLines(ofd.FileName).ToArray();
                    for (i = 0; i < 1000; i++) 
                        bright[i] = Convert.ToByte(Convert.ToInt16(lines[i])*2.55);
                    SP.Open();
                    status = 1;
                    statusSuffix = " - Up and running!";
                }
                
            }
            else
            {
                cmbLoad.Text = "Load light file...";
                cmbSave.Enabled = false;
                cmbStart.Enabled = true;
                status = 0;
                statusSuffix = "";
                if(SP.IsOpen==true) {
                    send[0] = 0;
                    SP.Write(send,0,1);
                    SP.Close();
                }
            }
        }
    }
}
