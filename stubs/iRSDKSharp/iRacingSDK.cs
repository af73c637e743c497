// Stand-in for iRacing's SDK (iRSDKSharp): instead of the simulator's shared memory it reads the plain
// text file IRSDKMemMapFileName in the temp folder, one telemetry variable a line ("LapDistPct 0.25"),
// which stubs/sim writes while it runs.
using System.Globalization;
using System.IO;

namespace iRSDKSharp
{
    public class iRacingSDK
    {
        static readonly string FileName = Path.Combine(Path.GetTempPath(), "IRSDKMemMapFileName");

        public bool IsInitialized { get; private set; }

        public bool Startup()
        {
            IsInitialized = File.Exists(FileName);
            return IsInitialized;
        }

        public void Shutdown()
        {
            IsInitialized = false;
        }

        public bool IsConnected()
        {
            return IsInitialized && File.Exists(FileName);
        }

        public object GetData(string name)
        {
            foreach (string line in File.ReadAllLines(FileName))
            {
                string[] parts = line.Split(' ');
                if (parts[0] == name) return double.Parse(parts[1], CultureInfo.InvariantCulture);
            }
            return null;
        }
    }
}
