/*
 * Checks frmMain end to end. It covers the status and button states as the simulator comes and
 * goes, the digit keys recorded at the car's position, and the saved 1000-line light file with its
 * interpolated values. It also covers the bytes sent to the controller on load, while racing, on
 * unload and on close. Private handlers and fields are reached by reflection, so renaming any of
 * them in the form breaks these tests. Each test gets a fresh form whose Load handler has run with
 * no telemetry file, and the helpers chain the steps in the order a user would take them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using iRacingLights;
using Xunit;

namespace iRacingLights.Tests
{
    // Drives frmMain through its own handlers; the test plays the simulator by writing and deleting the
    // telemetry file, and the light controller on a pseudo-terminal named COM3 (run under LD_PRELOAD of
    // stubs/ptymodem.so, as the README's test command does).
    public class frmMainTests : IDisposable
    {
        /// <summary>
        /// Must match the stub's path, because the file's presence is what makes the form see the
        /// simulator as running.
        /// </summary>
        static readonly string Telemetry = Path.Combine(Path.GetTempPath(), "IRSDKMemMapFileName");
        readonly frmMain form = new frmMain();
        readonly List<string> answered = new List<string>();
        /// <summary>
        /// The socat process that plays the light controller; it is set only once LoadLights runs,
        /// hence the null check on disposal.
        /// </summary>
        Process lights;
        /// <summary>
        /// A one-byte buffer and the read pending on it are kept between calls to Received, so a
        /// read that timed out is awaited again instead of racing a second read for the same byte.
        /// </summary>
        readonly byte[] buffer = new byte[1];
        Task<int> read;

        public frmMainTests()
        {
            // Clears telemetry left behind by another test, so every test starts with the
            // simulator absent.
            File.Delete(Telemetry);
            Call("frmMain_Load", EventArgs.Empty);
        }

        public void Dispose()
        {
            File.Delete(Telemetry);
            if (lights != null)
            {
                lights.Kill();
                lights.WaitForExit();
            }
            Get<SerialPort>("SP").Close();
            form.Dispose();
        }

        void Call(string handler, EventArgs e)
        {
            // The form itself is passed as sender, as a real event would pass it; an exception
            // thrown in the handler reaches the caller wrapped in TargetInvocationException.
            typeof(frmMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e });
        }

        T Get<T>(string field)
        {
            // Static is included so fields the form declares static are found as well.
            return (T)typeof(frmMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(form);
        }

        string Status => Get<Label>("lblStatus").Text;

        void Tick()
        {
            Call("timer1_Tick", EventArgs.Empty);
        }

        void CarAt(double lapDistPct)
        {
            // Writes one LapDistPct line in the stub's format, then ticks twice; a value of 0.25
            // then shows in the status as @ 250.
            File.WriteAllText(Telemetry, "LapDistPct " + lapDistPct.ToString(CultureInfo.InvariantCulture) + "\n");
            Tick();
            Tick();
        }

        void Key(char key)
        {
            Call("frmMain_KeyPress", new KeyPressEventArgs(key));
        }

        // Clicks a button while a timer answers each dialog it opens with its accept button.
        void ClickAnswering(string button, FileDialog dialog, string fileName)
        {
            dialog.FileName = fileName;
            // A Windows Forms timer ticks on the UI message loop, which keeps running while the
            // handler shows a modal dialog, so the timer can press that dialog's accept button.
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && f.AcceptButton != null).ToArray())
                {
                    // Records a message box's text through its msgbox_text field when the form has
                    // one, and the window title otherwise.
                    answered.Add(open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(open) as string ?? open.Text);
                    open.AcceptButton.PerformClick();
                }
            };
            answer.Start();
            try
            {
                Call(button + "_Click", EventArgs.Empty);
            }
            finally
            {
                // Disposed even when the handler throws, so the timer never clicks dialogs that
                // later tests open.
                answer.Dispose();
            }
        }

        string SaveLights()
        {
            // Records key 9 at position 930, key 3 at 950 and key 4 at 990 (0.9905 truncates to
            // 990), then stops capturing and saves to a fresh temp file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".irl");
            CarAt(0.93);
            Call("cmbStart_Click", EventArgs.Empty);
            Key('9');
            CarAt(0.95);
            Key('3');
            CarAt(0.9905);
            Key('4');
            Call("cmbStart_Click", EventArgs.Empty);
            ClickAnswering("cmbSave", Get<SaveFileDialog>("sfd"), path);
            return path;
        }

        void LoadLights(string path)
        {
            File.Delete("COM3");
            // Removes any stale link, then lets socat create a pseudo-terminal linked as COM3 in
            // the working directory and copy every byte it receives, unaltered, to its standard
            // output; ignoreeof keeps it reading after the form closes the port.
            lights = Process.Start(new ProcessStartInfo("socat", "-u PTY,link=COM3,rawer,ignoreeof STDOUT") { UseShellExecute = false, RedirectStandardOutput = true });
            // Waits up to five seconds, 100 tries of 50 ms each, for the link to appear.
            for (int wait = 0; !File.Exists("COM3") && wait < 100; wait++) System.Threading.Thread.Sleep(50);
            ClickAnswering("cmbLoad", Get<OpenFileDialog>("ofd"), path);
        }

        // The bytes the light controller receives before it stays silent for half a second.
        List<int> Received()
        {
            var bytes = new List<int>();
            // Reuses a read left pending by an earlier timeout; a result of 0 means socat's output
            // has ended, which also stops the loop.
            while ((read = read ?? lights.StandardOutput.BaseStream.ReadAsync(buffer, 0, 1)).Wait(500) && read.Result == 1)
            {
                bytes.Add(buffer[0]);
                read = null;
            }
            return bytes;
        }

        [Fact]
        public void StartShowsIdleThenConnectsWhileTheSimulatorRuns()
        {
            Tick();
            Assert.Equal("Idle...", Status);
            Assert.False(Get<Button>("cmbStart").Enabled);

            CarAt(0.25);
            Assert.Equal("Connected to the iRacing API - @ 250", Status);
            Assert.True(Get<Button>("cmbStart").Enabled);

            File.Delete(Telemetry);
            Tick();
            Assert.Equal("Idle...", Status);
            Assert.False(Get<Button>("cmbStart").Enabled);
        }

        [Fact]
        public void CaptureRecordsDigitKeysAtTheCurrentPosition()
        {
            CarAt(0.25);
            Call("cmbStart_Click", EventArgs.Empty);
            Key('5');
            File.Delete(Telemetry);
            Tick();
            CarAt(0.5);
            // The non-digit key adds no record, and capturing has survived the tick with no
            // telemetry above.
            Key('x');
            Key('9');
            Assert.Equal("Connected to the iRacing API - @ 500 - Capturing", Status);
            Assert.Equal(new[] { "@ 250 - Value: 50", "@ 500 - Value: 90" }, Get<ListBox>("lstRec").Items.Cast<string>());

            Call("cmbStart_Click", EventArgs.Empty);
            Assert.Equal("Start capturing", Get<Button>("cmbStart").Text);
            Assert.True(Get<Button>("cmbSave").Enabled);
        }

        [Fact]
        public void SaveInterpolatesBetweenInputsAndLeavesTheRestDark()
        {
            string[] lines = File.ReadAllLines(SaveLights());

            Assert.Contains("File successfully saved!", answered);
            Assert.Equal(1000, lines.Length);
            Assert.All(lines.Take(930), line => Assert.Equal("0", line));
            // The values fall from 90 at 930 to 30 at 950, which is 60 over 20 positions, so each
            // position is 3 lower.
            Assert.Equal(Enumerable.Range(0, 21).Select(i => (90 - 3 * i).ToString()), lines.Skip(930).Take(21));
            // 30 to 40 over 40 positions climbs a quarter a position
            Assert.Equal(Enumerable.Range(1, 40).Select(i => Math.Round(30 + i / 4.0).ToString()), lines.Skip(951).Take(40));
            // Position 990 holds the last input, and every position after it stays 0.
            Assert.All(lines.Skip(991), line => Assert.Equal("0", line));
        }

        [Fact]
        public void LoadAndRaceSendsEachChangeThenUnloadSendsZero()
        {
            string path = SaveLights();
            CarAt(0.9375);
            // with no controller on COM3 the load fails, and the next tick writes nothing to the closed port
            File.Delete("COM3");
            // The form's exception surfaces wrapped by the reflection call.
            Assert.Throws<TargetInvocationException>(() => ClickAnswering("cmbLoad", Get<OpenFileDialog>("ofd"), path));
            Tick();
            Call("cmbLoad_Click", EventArgs.Empty);
            LoadLights(path);
            // The simulator drops out and comes back while lights are loaded, before the position
            // is checked.
            File.Delete(Telemetry);
            Tick();
            CarAt(0.9375);
            Assert.Equal("Connected to the iRacing API - @ 937 - Up and running!", Status);
            Assert.False(Get<Button>("cmbStart").Enabled);
            // lines 937 and 938 hold 69 and 66: (176 + 0.5 * (168 - 176)) * 1.1
            Assert.Equal(new[] { 189 }, Received());

            Call("cmbLoad_Click", EventArgs.Empty);
            Assert.Equal(new[] { 0 }, Received());
            Assert.False(Get<SerialPort>("SP").IsOpen);
            Assert.Equal("Load light file...", Get<Button>("cmbLoad").Text);
        }

        [Fact]
        public void ClosingTheWindowWithLightsLoadedSendsZero()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".irl");
            // Every position holds 40, so the byte sent does not depend on where the car is.
            File.WriteAllLines(path, Enumerable.Repeat("40", 1000));
            CarAt(0.25);
            LoadLights(path);
            Tick();
            Assert.Equal(new[] { 112 }, Received());

            // Not cancelled, and with the reason a user closing the window would give.
            Call("frmMain_FormClosing", new FormClosingEventArgs(CloseReason.UserClosing, false));
            Assert.Equal(new[] { 0 }, Received());
            Assert.False(Get<SerialPort>("SP").IsOpen);
        }
    }
}
