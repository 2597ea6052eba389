using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

// One EM sample as the ring EMStream holds it.
[StructLayout(LayoutKind.Sequential)]
unsafe struct NEMStreamStructure
{
    public uint Time;
    public uint Line;
    public uint Depth;          // index of the sample on its line
    public int Mark;
    public double North;
    public double East;
    public bool HasPosition;
    public float Temperature;
    public fixed float I[25];
    public fixed float Q[25];
}

// The frequencies as freqPacket and freqPacketDepricated write them.
[StructLayout(LayoutKind.Sequential)]
unsafe struct FrequencyStructure
{
    public byte Unused;
    public byte Count;
    public byte Reserved;
    public byte Base;
    public byte OldCount;
    public byte Pad;
    public fixed ushort Value[25];
}

// One GGA fix, laid out as cycleGPS copies it.
[StructLayout(LayoutKind.Explicit, Size = 120)]
struct GPSData
{
    [FieldOffset(0)] public double UTC;
    [FieldOffset(8)] public int EMTime;     // time of the last EM sample before the fix
    [FieldOffset(16)] public double Latitude;
    [FieldOffset(24)] public sbyte NS;
    [FieldOffset(32)] public double Longitude;
    [FieldOffset(40)] public sbyte EW;
    [FieldOffset(41)] public sbyte Quality;
    [FieldOffset(42)] public sbyte Satellites;
    [FieldOffset(48)] public double HDOP;
    [FieldOffset(56)] public double Altitude;
    [FieldOffset(64)] public sbyte AltitudeUnit;
    [FieldOffset(72)] public double GeoidSeparation;
    [FieldOffset(80)] public sbyte GeoidUnit;
    [FieldOffset(88)] public double DGPSAge;
    [FieldOffset(96)] public int Station;
    [FieldOffset(100)] public int CheckSum;
    [FieldOffset(104)] public double North;
    [FieldOffset(112)] public double East;
}

partial class EmEngine
{
    unsafe public EmEngine()
    {
        EMStream = new NEMStreamStructure*[4000];
        // One allocation backs all 4000 ring entries, so This_Dtor frees it through EMStream[0];
        // entry 0 must keep pointing at the start of the block.
        NEMStreamStructure* block = (NEMStreamStructure*)Marshal.AllocHGlobal(4000 * sizeof(NEMStreamStructure));
        for (int entry = 0; entry < 4000; entry++)
        {
            EMStream[entry] = block + entry;
        }
        FreqDescriptor = (FrequencyStructure*)Marshal.AllocHGlobal(sizeof(FrequencyStructure));
        prior = (GPSData*)Marshal.AllocHGlobal(sizeof(GPSData));
        latest = (GPSData*)Marshal.AllocHGlobal(sizeof(GPSData));
        *FreqDescriptor = new FrequencyStructure();
        *prior = new GPSData();
        *latest = new GPSData();
        // Starting at -1 makes the first sample reset LineDepth even when its line is 0.
        priorLine = -1;
    }

    unsafe private void This_Dtor()
    {
        // EMStream is set to null after freeing, so a second call frees nothing twice.
        if (EMStream != null)
        {
            Marshal.FreeHGlobal((IntPtr)EMStream[0]);
            Marshal.FreeHGlobal((IntPtr)FreqDescriptor);
            Marshal.FreeHGlobal((IntPtr)prior);
            Marshal.FreeHGlobal((IntPtr)latest);
            EMStream = null;
        }
    }

    //--------------------------------------------------
    // Code 32: @8 time, @22 line, @23 frequency count (0 = as before), @24 I/Q pairs.
    unsafe public int EMPacket(Byte* a, StreamWriter csv, uint* LineLengths)
    {
        // A count of 0 keeps the line and frequency count of the previous packet, and the returned
        // length then uses that kept count.
        if (*(a + 23) != 0)
        {
            CurLine = *(a + 22);
            num_frequencies = *(a + 23);
        }
        AddSample(*(uint*)(a + 8), (float*)(a + 24), LineLengths);
        // 24 header bytes plus two floats per frequency: 5 frequencies give 24 + 40 = 64 bytes.
        return 24 + 8 * num_frequencies;
    }

    // Code 80: as code 32 with the temperature @12, line @30, count @31 and pairs @32.
    unsafe public void NewTacPacket(Byte* a, StreamWriter csv, uint* LineLengths, StreamWriter debug)
    {
        if (*(a + 31) != 0)
        {
            CurLine = *(a + 30);
            num_frequencies = *(a + 31);
        }
        Temperature = *(float*)(a + 12);
        AddSample(*(uint*)(a + 8), (float*)(a + 32), LineLengths);
        if (Packet_Debug)
        {
            printPacket(a, debug);
            debug.WriteLine("{0}:DSPCOM_TAC_DATA:{1}", *(a + 1), 32 + 8 * num_frequencies);
        }
    }

    // Code 53: serial number, firmware version and device name, each NUL-terminated.
    unsafe public void consolePacket(Byte* a)
    {
        // Text runs from byte 8 to the length in byte 1; a length under 8 gives an empty string,
        // and missing fields become "".
        string[] text = new string((sbyte*)a, 8, Math.Max(0, *(a + 1) - 8)).Split('\0');
        DSPCOM_Serial = text[0];
        DSPCOM_FWVersion = text.Length > 1 ? text[1] : "";
        DSPCOM_DevName = text.Length > 2 ? text[2] : "";
    }

    // Puts a sample in the ring: behind ListEnd while it waits for its GPS fix, else at ListEnd.
    unsafe private void AddSample(uint time, float* pairs, uint* LineLengths)
    {
        if (CurLine != priorLine)
        {
            LineDepth = 0;
            priorLine = (int)CurLine;
        }
        if (SampleCount == 0)
        {
            FirstLine = CurLine;
        }
        // The waiting samples plus the held entries ListRemove..ListEnd must stay under 4000, so
        // the new write never lands on an entry still in use.
        if (cur_entries + ListSize(ListRemove, ListEnd) >= 3999)
        {
            // No fix for too long: the waiting samples go on without a position.
            ListEnd = (ListEnd + cur_entries) % 4000;
            cur_entries = 0;
        }
        // Waiting samples occupy ListEnd..ListEnd+cur_entries-1; the new one goes right after
        // them.
        NEMStreamStructure* sample = EMStream[(ListEnd + cur_entries) % 4000];
        sample->Time = time;
        sample->Line = CurLine;
        sample->Depth = LineDepth++;
        sample->Mark = Mark;
        sample->Temperature = Temperature;
        sample->HasPosition = false;
        // At most 25 pairs fit the fixed arrays, whatever the packet's count says.
        for (int f = 0; f < num_frequencies && f < 25; f++)
        {
            sample->I[f] = pairs[2 * f];
            sample->Q[f] = pairs[2 * f + 1];
        }
        SampleCount++;
        Prev_mdTime = time;
        // With GPS a sample waits for the next fix; in Dead Reckoning it is placed now and
        // released at once.
        if (GPSSurvey)
        {
            cur_entries++;
        }
        else
        {
            DeadReckon(sample, LineLengths);
            ListEnd = (ListEnd + 1) % 4000;
        }
    }

    // Grid position of a sample in Dead Reckoning.
    unsafe private void DeadReckon(NEMStreamStructure* sample, uint* LineLengths)
    {
        double n = sample->Line < 200 ? LineLengths[sample->Line] : 0;
        // Samples are spread evenly: LineLength 100 and 11 samples put depth 5 at 50.
        double p = n > 1 ? Module1.UI_LineLength * sample->Depth / (n - 1) : 0;
        int k = (int)sample->Line - (int)FirstLine;
        // Every other line from FirstLine runs back the other way unless the survey is
        // unidirectional; lines before FirstLine give a negative k.
        if (k % 2 != 0 && !Module1.UI_Unidirectional)
        {
            p = Module1.UI_LineLength - p;
        }
        double q = k * Module1.UI_LineSpacing;
        // Corners follow Module1: NW and SW step east, NW and NE step south.
        int sx = (Module1.UI_Corner == 0 || Module1.UI_Corner == 2) ? 1 : -1;
        int sy = Module1.UI_Corner < 2 ? -1 : 1;
        // Vertical swaps the axes, so lines run north-south and step east-west.
        sample->East = Module1.UI_XStart + sx * (Module1.UI_Vertical ? q : p);
        sample->North = Module1.UI_YStart + sy * (Module1.UI_Vertical ? p : q);
        sample->HasPosition = true;
    }

    //--------------------------------------------------
    // Code 34, second pass: each valid fix places the samples that came since the previous one.
    unsafe public void RTPacket(Byte* a, Byte* b, StreamWriter csv, StreamWriter txt, CGPS convertGPS)
    {
        AddGPSText(a, b);
        int result;
        while ((result = NextGGA(b, txt, convertGPS)) >= 0)
        {
            if (result == 0)
            {
                continue;
            }
            // Without a valid prior fix the waiting samples are released with no position.
            for (int k = 0; k < cur_entries && prior->Quality >= 1; k++)
            {
                NEMStreamStructure* sample = EMStream[(ListEnd + k) % 4000];
                double span = latest->EMTime - prior->EMTime;
                // Linear in EM time between the two fixes: EMTime 1000 and 2000 put a sample at
                // 1500 halfway; a span of 0 or less puts it on the latest fix.
                double share = span > 0 ? (sample->Time - (double)prior->EMTime) / span : 1;
                sample->North = prior->North + (latest->North - prior->North) * share;
                sample->East = prior->East + (latest->East - prior->East) * share;
                sample->HasPosition = true;
            }
            ListEnd = (ListEnd + cur_entries) % 4000;
            cur_entries = 0;
            cycleGPS();
        }
    }

    // Code 34, first pass: the first fix of quality 2 or more sets the UTM zone and the GPS time.
    unsafe public void RTLockPacket(Byte* a, Byte* b, CGPS convertGPS)
    {
        AddGPSText(a, b);
        int result;
        while ((result = NextGGA(b, null, convertGPS)) >= 0)
        {
            // Only the first fix of quality 2 or more sets the time; later ones leave it.
            if (result == 1 && first_GPS_time == 0 && latest->Quality >= 2)
            {
                first_GPS_time = (uint)latest->UTC;
            }
        }
    }

    unsafe private void AddGPSText(Byte* a, Byte* b)
    {
        // Payload runs from byte 8 to the length in byte 1; NUL bytes are dropped.
        for (int position = 8; position < *(a + 1); position++)
        {
            if (*(a + position) != 0)
            {
                // b holds 256 bytes; 256 bytes without a line end are thrown away and filling
                // starts over.
                if (RtbEnd == 256)
                {
                    RtbEnd = 0;     // a full buffer without a line end holds no sentence
                }
                *(b + RtbEnd++) = *(a + position);
            }
        }
    }

    // Takes the next complete $GPGGA sentence out of b into latest: -1 when b holds none, 0 when
    // it is not a valid fix (a wrong checksum also counts in errorCount), 1 for a valid fix.
    unsafe private int NextGGA(Byte* b, StreamWriter txt, CGPS convertGPS)
    {
        while (true)
        {
            int start = 0;
            while (start < RtbEnd && *(b + start) != '$')
            {
                start++;
            }
            // Anything before the first '$' can start no sentence and is discarded.
            shiftBuffer(b, start);
            RtbEnd -= start;
            int end = 0;
            while (end < RtbEnd && *(b + end) != '\n')
            {
                end++;
            }
            // An unfinished sentence stays in b until a later packet completes it.
            if (end == RtbEnd)
            {
                return -1;
            }
            string sentence = new string((sbyte*)b, 0, end + 1);
            if (Packet_Debug && txt != null)
            {
                txt.Write(sentence);
            }
            // Other sentences give -1 here, so the loop drops them and tries the next.
            int result = sentence.StartsWith("$GPGGA,") ? ParseGGA(b, end, convertGPS) : -1;
            // The sentence is removed whether or not it was a valid fix.
            shiftBuffer(b, end + 1);
            RtbEnd -= end + 1;
            if (result >= 0)
            {
                return result;
            }
        }
    }

    unsafe private int ParseGGA(Byte* b, int end, CGPS convertGPS)
    {
        int sum = 0;
        int star = 1;
        // NMEA checksum: XOR of every character between '$' and '*'.
        for (; star < end && *(b + star) != '*'; star++)
        {
            sum ^= *(b + star);
        }
        int position = star + 1;
        // A sentence without '*' counts as a checksum error.
        if (star == end || strToHex(b, &position) != sum)
        {
            errorCount++;
            return 0;
        }
        latest->CheckSum = sum;
        // Field parsing starts just past "$GPGGA,".
        position = 7;
        latest->UTC = strToDouble(b, &position);
        latest->Latitude = strToDouble(b, &position);
        latest->NS = CharField(b, &position);
        latest->Longitude = strToDouble(b, &position);
        latest->EW = CharField(b, &position);
        latest->Quality = (sbyte)strToNum(b, &position);
        latest->Satellites = (sbyte)strToNum(b, &position);
        latest->HDOP = strToDouble(b, &position);
        latest->Altitude = strToDouble(b, &position);
        latest->AltitudeUnit = CharField(b, &position);
        latest->GeoidSeparation = strToDouble(b, &position);
        latest->GeoidUnit = CharField(b, &position);
        latest->DGPSAge = strToDouble(b, &position);
        latest->Station = strToNum(b, &position);
        // Ties the fix to the last EM sample, which RTPacket interpolates against.
        latest->EMTime = (int)Prev_mdTime;
        // ddmm.mmmm to degrees: 4530.6 gives 45 + 30.6 / 60 = 45.51.
        double lat = (int)(latest->Latitude / 100) + (latest->Latitude % 100) / 60;
        double lon = (int)(latest->Longitude / 100) + (latest->Longitude % 100) / 60;
        lat = latest->NS == 'S' ? -lat : lat;
        lon = latest->EW == 'W' ? -lon : lon;
        bool placed = convertGPS.ConvertLatLongToUTM(lat, lon, &latest->North, &latest->East, latest->Quality);
        // Quality 0 means no fix.
        return (placed && latest->Quality >= 1) ? 1 : 0;
    }

    unsafe private SByte CharField(Byte* b, int* position)
    {
        SByte ch = 0;
        // An empty field gives 0 and skips only its comma.
        if (*(b + *position) != ',')
        {
            ch = (SByte)(*(b + *position));
            *position += 1;
        }
        *position += 1;
        return ch;
    }

    //--------------------------------------------------
    // Whole seconds from entry j to entry i of the ring, negative when i is earlier.
    unsafe int ListTimeSeparation(int i, int j)
    {
        // Adding 4000 lets -1 mean entry 3999; the value divided by 10000 gives seconds, floored,
        // so -5000 gives -1.
        double ticks = (double)EMStream[(i + 4000) % 4000]->Time - EMStream[(j + 4000) % 4000]->Time;
        return (int)Math.Floor(ticks / 10000);
    }

    // Writes every sample from ListStart whose rows can be written; with Filter Geology only when
    // the window after it is known, unless final (the end of the file).
    unsafe public void ProcessList(StreamWriter csv, StreamWriter debug, bool final)
    {
        while (ListStart != ListEnd && (final || TestProcessList()))
        {
            if (FilterGeology)
            {
                FilterGeologyRollup = true;
                // Grows the window end as far as TestAddList allows.
                while (ListAdd != ListEnd && TestAddList())
                {
                    ListAdd = (ListAdd + 1) % 4000;
                }
                // The window could still grow but no data follows yet: wait for more packets
                // unless this is the end of the file.
                if (!final && ListAdd == ListEnd && TestAddList())
                {
                    return;
                }
                // Drops samples that have fallen out of the window.
                while (ListRemove != ListStart && TestRemoveList())
                {
                    ListRemove = (ListRemove + 1) % 4000;
                }
            }
            WriteSample(EMStream[ListStart], csv, debug);
            ListStart = (ListStart + 1) % 4000;
            if (!FilterGeology)
            {
                // Without the filter the window is just the next sample.
                ListRemove = ListAdd = ListStart;
            }
        }
    }

    // At the end of the file the samples still waiting for a fix have none.
    unsafe public void FlushList(StreamWriter csv, StreamWriter debug)
    {
        // Samples still waiting get no position.
        ListEnd = (ListEnd + cur_entries) % 4000;
        cur_entries = 0;
        ProcessList(csv, debug, true);
    }

    // Median of one channel over the window ListRemove..ListAdd.
    unsafe private double Median(int f, bool quadrature)
    {
        int n = ListSize(ListRemove, ListAdd);
        float[] values = new float[n];
        for (int k = 0; k < n; k++)
        {
            NEMStreamStructure* entry = EMStream[(ListRemove + k) % 4000];
            values[k] = quadrature ? entry->Q[f] : entry->I[f];
        }
        Array.Sort(values);
        // An even count averages the middle two: 1, 2, 4, 8 gives 3.
        return n % 2 == 1 ? values[n / 2] : (values[n / 2 - 1] + (double)values[n / 2]) / 2;
    }

    public uint Frequency(int f)
    {
        unsafe
        {
            // Value 150 with Base 10 gives 1500.
            return (uint)(FreqDescriptor->Value[f] * FreqDescriptor->Base);
        }
    }

    static string Fixed(double value, int decimals)
    {
        // Invariant culture keeps '.' as the decimal mark, so no value adds a comma to the CSV.
        return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
    }

    // The header row.
    public void WriteHeader(StreamWriter csv)
    {
        // Column order here must match WriteSample.
        StringBuilder header = new StringBuilder(!GPSSurvey ? "X,Y" : OutputLatLong ? "Longitude,Latitude" : "Easting,Northing");
        header.Append(",Line,Mark,Time");
        int count = Math.Min(num_frequencies, 25);
        for (int f = 0; f < count && !SupressEMData; f++)
        {
            header.AppendFormat(",I_{0},Q_{0}", Frequency(f));
        }
        for (int f = 0; f < count && OutputConductivity; f++)
        {
            header.AppendFormat(",Cond_{0}", Frequency(f));
        }
        for (int i = 1; i <= Module1.NLAY && OutputInversion; i++)
        {
            header.AppendFormat(",Res_{0}", i);
        }
        // One thickness fewer than resistivities: the bottom layer has none.
        for (int i = 1; i < Module1.NLAY && OutputInversion; i++)
        {
            header.AppendFormat(",Thk_{0}", i);
        }
        header.Append(OutputInversion ? ",Misfit" : "");
        header.Append(Module1.OutputTemperature ? ",Temp" : "");
        csv.WriteLine(header.ToString());
    }

    // One row; GPS Locked Data writes only samples with a position.
    unsafe private void WriteSample(NEMStreamStructure* sample, StreamWriter csv, StreamWriter debug)
    {
        if (GPSSurvey && !ExportAll && !sample->HasPosition)
        {
            return;
        }
        int count = Math.Min(num_frequencies, 25);
        double[] inphase = new double[count];
        double[] quadrature = new double[count];
        for (int f = 0; f < count; f++)
        {
            // Filter Geology subtracts the window median of each channel.
            inphase[f] = sample->I[f] - (FilterGeology ? Median(f, false) : 0);
            quadrature[f] = sample->Q[f] - (FilterGeology ? Median(f, true) : 0);
        }
        // Degrees need 7 decimals; metres need 2.
        int decimals = (GPSSurvey && OutputLatLong) ? 7 : 2;
        StringBuilder row = new StringBuilder();
        row.Append(sample->HasPosition ? Fixed(sample->East, decimals) + "," + Fixed(sample->North, decimals) : (StarBlankGPS ? "*,*" : "0,0"));
        row.AppendFormat(",{0},{1},{2}", sample->Line, sample->Mark, toTime(sample->Time));
        for (int f = 0; f < count && !SupressEMData; f++)
        {
            row.Append(",").Append(Fixed(inphase[f], 2)).Append(",").Append(Fixed(quadrature[f], 2));
        }
        for (int f = 0; f < count && OutputConductivity; f++)
        {
            row.Append(",").Append(Fixed(quadrature[f] * Module1.TAC_Factor[f], 3));
        }
        if (OutputInversion)
        {
            // Independent starts each sample from the window's model; otherwise from the previous
            // sample's result left in PARM.
            if (Module1.StartIndependent)
            {
                Module1.PARM = (double[])Module1.StartPARM.Clone();
            }
            for (int f = 0; f < Module1.NFREQ; f++)
            {
                Module1.PPMR[f] = inphase[f];
                Module1.PPMQ[f] = quadrature[f];
            }
            Module1.Invert();
            if (Packet_Debug)
            {
                OutputInversionData(debug);
            }
            // NLAY resistivities then NLAY-1 thicknesses, as in the header.
            for (int i = 0; i < 2 * Module1.NLAY - 1; i++)
            {
                row.Append(",").Append(Fixed(Module1.PARM[i], 3));
            }
            row.Append(",").Append(Fixed(Module1.ERRPER, 2));
        }
        if (Module1.OutputTemperature)
        {
            row.Append(",").Append(Fixed(sample->Temperature, 2));
        }
        csv.WriteLine(row.ToString());
    }

    // Makes the engine ready for the second pass over the file.
    public void Rewind()
    {
        // Resets what the first pass changed, so the second pass reads the file the same way and
        // counts errors afresh.
        CurLine = 0;
        LineDepth = 0;
        priorLine = -1;
        Mark = 0;
        Temperature = 0;
        skippedBytes = 0;
        errorCount = 0;
        RtbEnd = 0;
    }

    public void UpdateStatistics()
    {
        FileStatistics = String.Format("Samples:{0},GPS:{1},Errors:{2}", PreSampleCount, GPSSamples, errorCount);
    }
}
