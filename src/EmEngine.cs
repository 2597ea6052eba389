/*
 * Decodes a binary instrument stream packet by packet. Each packet must start with byte 0x47 and
 * pass CheckSum, and byte 3 selects how it is handled. PreRunPacket makes a first pass that
 * gathers sample counts, the time range, per-line sample counts, frequency setup, the console
 * packet and an early GPS zone lock. FindPacket makes the export pass: it hands data packets to
 * EMPacket, RTPacket and NewTacPacket and writes debug traces. Both passes share skippedBytes,
 * errorCount, CurLine and the frequency descriptor. A 4000-slot ring indexed by ListStart,
 * ListEnd, ListAdd and ListRemove holds the window that the TestProcessList, TestAddList and
 * TestRemoveList checks measure.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;

partial class EmEngine : IDisposable
{
    // Data members
    unsafe public NEMStreamStructure*[] PPMR_med;
    unsafe public NEMStreamStructure*[] PPMQ_med;
    unsafe public NEMStreamStructure*[] PPMR_top;
    unsafe public NEMStreamStructure*[] PPMQ_top;
    public SByte[] PPMR_num;
    public SByte[] PPMQ_num;
    public int num_frequencies;
    /// <summary>
    /// ListStart, ListEnd, ListRemove and ListAdd index a ring of 4000 slots; the List*Size helpers
    /// add 4000 when an index has wrapped past the other.
    /// </summary>
    public int ListStart;
    public int ListEnd;
    public int ListRemove;
    public int ListAdd;
    public int RtbEnd;
    public int cur_entries;
    public uint Prev_mdTime;
    public uint SampleCount;
    public uint PreSampleCount;
    /// <summary>
    /// Any nonzero value is counted once in errorCount by the next packet that passes the checks,
    /// and is then reset to 0.
    /// </summary>
    public int skippedBytes;
    public int Mark;
    public bool GPSSurvey;
    public int GPSSynced;
    public bool ExcludePaused;
    public bool ExportAll;
    public bool StarBlankGPS;
    public bool Packet_Debug;
    public bool Paused;
    public bool OutputLatLong;
    public bool OutputConductivity;
    public bool FilterGeology;
    public bool FilterGeologyRollup;
    public int GeologyFilterSize;
    public bool OutputInversion;
    public bool SupressEMData;
    public uint CurLine;
    public uint LineDepth;
    public uint FirstLine;
    public float Temperature;
    unsafe public GPSData* prior;
    unsafe public GPSData* latest;
    // The list of samples
    unsafe public NEMStreamStructure*[] EMStream;
    /// <summary>
    /// Written byte by byte by freqPacket and freqPacketDepricated; frequency values start at byte
    /// offset 6, and byte 1 is the count passed to TAC_Setup.
    /// </summary>
    unsafe public FrequencyStructure* FreqDescriptor;
    public int priorLine;
    public bool ConsoleInfo;
    public String DSPCOM_Serial;
    public String DSPCOM_DevName;
    public String DSPCOM_FWVersion;

    public String FileStatistics;
    public int errorCount;
    public int GPSSamples;
    public uint LastTime;
    /// <summary>
    /// Zero means no sample time has been seen yet; PreRunPacket sets this only while it is still
    /// zero.
    /// </summary>
    public UInt32 first_mdtime;
    public UInt32 last_mdtime;
    /// <summary>
    /// FetchTime prefers this over first_mdtime whenever it is nonzero.
    /// </summary>
    public UInt32 first_GPS_time;
    public UInt32 last_GPS_time;

    // ==============
    public String FetchTime()
    {
        UInt32 calc_time;

        String format;
        String timeText;

        // Builds "Time:A:BB-C:DD," with A = value/10000 and BB = (value/100)%100; for example
        // 10203 gives "Time:1:02-". With no start time only the end part is written, and with no
        // end time the text ends at "-".
        format = "";

        if (first_GPS_time != 0)
        {
            timeText = "Time:" + (first_GPS_time / 10000);
            timeText = timeText + String.Format(":{0:00}-", ((first_GPS_time / 100) % 100));
            format = format + timeText;
        }
        else
        {
            if (first_mdtime != 0)
            {
                calc_time = toTime(first_mdtime);
                timeText = "Time:" + (calc_time / 10000);
                timeText = timeText + String.Format(":{0:00}-", ((calc_time / 100) % 100));
                format = format + timeText;
            }
        }

        if (last_mdtime != 0)
        {
            // last_mdtime always goes through toTime; the start value is converted only when it
            // comes from first_mdtime.
            calc_time = toTime(last_mdtime);
            timeText = (calc_time / 10000).ToString();
            timeText = timeText + String.Format(":{0:00},", ((calc_time / 100) % 100));
            format = format + timeText;
        }


        return format;
    }
    //--------------------------------------------------
    public UInt32 toTime(UInt32 ms)
    {
        UInt32 total_sec;
        UInt32 total_min;

        // The input counts ten-thousandths of a second. The result packs hours modulo 24, minutes
        // and seconds as HHMMSS, since total_sec - total_min*60 is the leftover seconds. Example:
        // 37230000 gives total_sec 3723 and total_min 62, so (1*100+2)*100 - 3720 + 3723 = 10203.
        total_sec = ms / 10000;
        total_min = total_sec / 60;

        return (((((total_sec / 3600) % 24) * 100) + (total_min % 60)) * (100)) - (total_min * 60) + total_sec;
    }
    //--------------------------------------------------
    public int ListSize(int start, int end)
    {
        // Ring distance from start to end. Example: start 3990 and end 10 give 10 - 3990 + 4000 =
        // 20; equal indexes give 0.
        if (end < start)
        {
            return end - start + 4000;
        }
        else
        {
            return end - start;
        }
    }
    //--------------------------------------------------
    public int ListRemoveSize()
    {
        // Number of ring slots from ListRemove up to ListStart.
        if (ListStart < ListRemove)
        {
            return ListStart - ListRemove + 4000;
        }
        else
        {
            return ListStart - ListRemove;
        }
    }
    //--------------------------------------------------

    public int ListAddSize()
    {
        // Number of ring slots from ListStart up to ListAdd.
        if (ListAdd < ListStart)
        {
            return ListAdd - ListStart + 4000;
        }
        else
        {
            return ListAdd - ListStart;
        }
    }
    //---------------------------------------------------
    unsafe public void shiftBuffer(Byte* a, int position)
    {
        // Moves bytes position..255 down to 0..255-position within a 256-byte buffer. The last
        // position bytes keep their old values, and a position of 256 or more copies nothing.
        for (int count = 256 - position; count > 0; --count)
        {
            *a = *(a + position);
            a++;
        }
    }
    //===================================================
    unsafe public int FindPacket(Byte* a, Byte* b, uint* LineLengths, StreamWriter csv, StreamWriter txt, StreamWriter debug, CGPS convertGPS)
    {
        // Returns 0 without touching any state when the sync byte or the checksum is wrong.
        if (*a != 0x47)
        {
            return 0;
        }
        if (CheckSum((ushort*)a) != 0)
        {
            // The checksum value is written only while skippedBytes is 0.
            if (Packet_Debug && skippedBytes == 0)
            {
                debug.Write("Checksum:{0}:", CheckSum((ushort*)a));
            }
            return 0;
        }

        if (skippedBytes != 0)
        {
            if (Packet_Debug)
            {
                debug.WriteLine(" {0} Unusable Bytes", skippedBytes);
            }
        }
        // Counts one error per recovered packet, however many bytes were skipped before it.
        if (skippedBytes != 0)
        {
            errorCount++;
        }

        // Byte 3 is the packet code. Code 5 and code 6 do the same work as LinePacket and
        // MarkPacket.
        switch (*(a + 3))
        {
            case 5:
                // A line packet starts a new line, so LineDepth goes back to 0.
                CurLine = (uint)*(int*)(a + 12);
                LineDepth = 0;
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_LINE_CODE:{1}", *(a + 1), CurLine);
                }
                break;

            case 6:
                Mark = *(int*)(a + 8);
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_FID_CODE:{1}", *(a + 1), Mark);
                }
                break;

            case 20:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_HW_CODE", *(a + 1));
                }
                break;

            case 22:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_OPER_CODE", *(a + 1));
                }
                break;

            case 24:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_EMBASE_CODE", *(a + 1));
                }
                break;

            case 26:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    // Byte 1 of FreqDescriptor is the frequency count that freqPacket reads.
                    debug.WriteLine("{0}:DSPCOM_FREQS_CODE_OLD:{1}", *(a + 1), *(((Byte*)FreqDescriptor) + 1));
                }
                break;

            case 32:
                // EMPacket runs before the debug trace, so the trace can log how many bytes it
                // reports.
                int noOfBytes = EMPacket(a, csv,LineLengths);
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_NEM_DATA:{1}", *(a + 1), noOfBytes);
                }
                break;

            case 34:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_RT_DATA ", *(a + 1));
                }
                // The RT packet is traced first and then handed to RTPacket with the GPS
                // converter.
                RTPacket(a, b, csv, txt, convertGPS);
                break;

            case 53:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.Write("{0}:DSPCOM_VERSION_DATA ", *(a + 1));
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("#sn: " + DSPCOM_Serial + " fw: " + DSPCOM_FWVersion);
                }
                break;

            case 56:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_FREQS_CODE:{1}", *(a + 1), *(((Byte*)FreqDescriptor) + 1));
                }
                break;

            case 64:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:DSPCOM_CORRS_CODE", *(a + 1));
                }
                break;

            case 80:
                // This is the TacNew packet. Calculate the number of bytes used in the TAC Stream
                NewTacPacket(a, csv,  LineLengths,debug);

                break;

            // Code 81 is accepted silently, with no processing and no trace.
            case 81: break;

            default:
                if (Packet_Debug)
                {
                    printPacket(a, debug);
                }
                if (Packet_Debug)
                {
                    debug.WriteLine("{0}:Unprocessed Packet Code 0x{1:X}", *(a + 1), *(a + 3));
                }
                break;
        }

        // Any accepted packet ends a run of skipped bytes.
        skippedBytes = 0;
        // Byte 1 is returned; CheckSum takes its word count from the same byte (byte 1 shifted
        // right once on a little-endian host), so the value is the packet size in bytes.
        return *(a + 1);
    }
    //---------------------------------------------------
    unsafe public SByte freqPacketDepricated(Byte* a)
    {
        *((byte*)FreqDescriptor) = *(a + 8);
        *(((Byte*)FreqDescriptor) + 1) = *(a + 9);
        *(((Byte*)FreqDescriptor) + 3) = *(a + 10);
        *(((Byte*)FreqDescriptor) + 4) = *(a + 11);
        *(((SByte*)FreqDescriptor) + 2) = 0;

        // This older layout takes its count from descriptor byte 4 (packet byte 11) and zeroes
        // byte 2. Packet bytes 8 to 11 go to descriptor bytes 0, 1, 3 and 4.
        FrequencyStructure* ptr_result = FreqDescriptor;
        byte numFreq = *(((Byte*)ptr_result) + 4);
        // A count above 25 stops before the frequency table is copied, which keeps the writes
        // within descriptor bytes 6 to 55. The header bytes are already stored by then.
        if (numFreq > 25)
        {
            return 0;
        }
        // counter starts at 6, so the source is a+12 onward and the target is descriptor offset 6
        // onward, two bytes per frequency.
        for (int counter = 6; numFreq > 0; numFreq--)
        {
            *((ushort*)((Byte*)ptr_result + counter)) = (ushort)(*((Int16*)(a + 6 + counter)));
            counter += 2;
        }
        if (OutputConductivity == true)
        {
            Module1.TAC_Setup(*(((Byte*)ptr_result) + 1), (UInt16*)((Byte*)ptr_result + 6), *(((Byte*)ptr_result) + 3));
        }
        return 0;
    }
    //---------------------------------------
    unsafe public SByte freqPacket(Byte* a)
    {
        *(((Byte*)FreqDescriptor) + 1) = *(a + 8);
        *(((Byte*)FreqDescriptor) + 3) = *(a + 9);
        *(((Byte*)FreqDescriptor) + 2) = *(a + 10);
        *(((Byte*)FreqDescriptor) + 4) = *(a + 11);

        // Here packet bytes 8, 9, 10 and 11 go to descriptor bytes 1, 3, 2 and 4, and the count
        // comes from byte 1.
        FrequencyStructure* ptr_result = FreqDescriptor;
        byte numFreq = *(((Byte*)ptr_result) + 1);
        if (numFreq > 25)
        {
            return 0;
        }
        // The source is a+10+counter, so frequencies start at packet byte 16. For example, 3
        // frequencies copy packet bytes 16 to 21 into descriptor bytes 6 to 11.
        for (int counter = 6; numFreq > 0; --numFreq)
        {
            *((ushort*)((Byte*)ptr_result + counter)) = (ushort)(*((Int16*)(counter + (a + 10))));
            counter += 2;
        }
        if (OutputConductivity == true)
        {
            // TAC_Setup gets the count, the 16-bit frequency table at offset 6, and descriptor
            // byte 3.
            byte nfreq = *(((Byte*)ptr_result) + 1);
            byte baseval = *(((Byte*)ptr_result) + 3);
            Module1.TAC_Setup(nfreq, (UInt16*)((Byte*)ptr_result + 6), baseval);
        }
        return 0;
    }

    //-------------------------------------
    unsafe public int PreRunPacket(Byte* a, Byte* b, uint* LineLengths, CGPS convertGPS)
    {
        uint sample_time;
        int freq_count;
        uint line_number;
        // First pass, with the same framing rules as FindPacket but no debug output. Only codes
        // 26, 32, 34, 53, 56 and 80 do any work.
        if (*a != 0x47)
        {
            return 0;
        }
        if (CheckSum((ushort*)a) != 0)
        {
            return 0;
        }
        if (skippedBytes != 0)
        {
            errorCount++;
        }
        switch (*(a + 3))
        {
            case 26:
                freqPacketDepricated(a);
                break;

            case 27:
                break;

            case 28:
                break;

            case 29:
                break;

            case 30:
                break;

            case 31:
                break;

            case 32:
                PreSampleCount++;
                // The sample time is a 32-bit value at byte 8, and it updates both the last time
                // and the run's time range.
                sample_time = (uint)(*(int*)(a + 8));
                LastTime = sample_time;
                if (first_mdtime == 0)
                {
                    first_mdtime = sample_time;
                }
                last_mdtime = LastTime;
                freq_count = *(a + 23);
                // A nonzero frequency count at byte 23 also carries the line number in byte 22, so
                // CurLine here is one byte wide. Samples with a zero count stay on the previous
                // line.
                if (freq_count != 0)
                {
                    CurLine = (uint)*(a + 22);
                    num_frequencies = freq_count;
                }
                line_number = CurLine;
                // LineLengths counts samples per line. Lines numbered 200 or more are not counted,
                // which keeps the writes inside a 200-entry table.
                if (line_number < 200)
                {
                    *((int*)LineLengths + line_number) += 1;
                }
                break;

            case 33:
                break;

            case 34:
                // The RT packet is used only to lock the UTM zone, and only once: after the zone
                // is set, later packets skip this.
                if (GPSSurvey && convertGPS.UTMZoneSet == false)
                {
                    RTLockPacket(a, b, convertGPS);
                }
                // Every code 34 packet is counted, whether or not it was used for the zone lock.
                GPSSamples++;
                break;

            case 35:
                break;

            case 36:
                break;

            case 37:
                break;

            case 38:
                break;

            case 39:
                break;

            case 40:
                break;

            case 41:
                break;

            case 42:
                break;

            case 43:
                break;

            case 44:
                break;

            case 45:
                break;

            case 46:
                break;

            case 47:
                break;

            case 48:
                break;

            case 49:
                break;

            case 50:
                break;

            case 51:
                break;

            case 52:
                break;

            case 53:
                consolePacket(a);
                break;

            case 54:
                break;

            case 55:
                break;

            case 56:
                freqPacket(a);
                break;

            case 57:
                break;

            case 58:
                break;

            case 59:
                break;

            case 60:
                break;

            case 61:
                break;

            case 62:
                break;

            case 63:
                break;

            case 64:
                break;

            case 65:
                break;

            case 66:
                break;

            case 67:
                break;

            case 68:
                break;

            case 69:
                break;

            case 70:
                break;

            case 71:
                break;

            case 72:
                break;

            case 73:
                break;

            case 74:
                break;

            case 75:
                break;

            case 76:
                break;

            case 77:
                break;

            case 78:
                break;

            case 79:
                break;

            case 80:
                PreSampleCount++;
                sample_time = (uint)(*(int*)(a + 8));
                LastTime = sample_time;
                if (first_mdtime == 0)
                {
                    first_mdtime = sample_time;
                }
                last_mdtime = LastTime;
                // The same logic as code 32, but the count is at byte 31 and the line at byte 30.
                freq_count = *(a + 31);
                if (freq_count != 0)
                {
                    num_frequencies = freq_count;
                    CurLine = (uint)*(a + 30);
                }
                line_number = CurLine;
                if (line_number < 200)
                {
                    *((int*)LineLengths + line_number) += 1;
                }
                break;
        }
        skippedBytes = 0;
        return *(a + 1);
    }
    //---------------------------------------------------
    unsafe public void OutputInversionData(StreamWriter csv)
    {
        int temp;
        // Writes one labelled line per Module1 array, each value followed by a comma, including
        // the last.
        csv.Write(String.Format("NGEM={0},NFREQ={1},NLAY={2}\ndaFREQ ", Module1.NGEM, Module1.NFREQ, Module1.NLAY));

        temp = 0;
        // Each do-while is guarded, so a count of zero writes only the label.
        if (0 < Module1.NFREQ)
        {
            do
            {
                csv.Write(String.Format("{0},", Module1.daFREQ[temp]));
                temp++;
            } while (temp < Module1.NFREQ);
        }
        csv.Write("\nCOILGEO ");

        temp = 0;
        // temp steps by sizeof(double) and indexes temp/sizeof(double), so exactly COILGEO[0] to
        // COILGEO[4] are written.
        do
        {
            csv.Write(String.Format("{0},", Module1.COILGEO[temp / sizeof(double)]));
            temp = temp + sizeof(double);
        } while (temp < (5 * sizeof(double)));
        csv.Write("\nPARM ");
        temp = 0;
        // PARM and PARW hold NLAY*4 values each, and DATAW holds NFREQ*2.
        if (0 < (Module1.NLAY * 4))
        {
            do
            {
                csv.Write(String.Format("{0},", Module1.PARM[temp]));
                temp++;
            } while (temp < (Module1.NLAY * 4));
        }
        csv.Write(("\nPARW "));
        temp = 0;
        if (0 < (Module1.NLAY * 4))
        {
            do
            {
                csv.Write(String.Format("{0},", Module1.PARW[temp]));
                temp++;
            } while (temp < (Module1.NLAY * 4));
        }
        csv.Write(("\nPPMR "));
        temp = 0;
        if (0 < Module1.NFREQ)
        {
            do
            {
                csv.Write(String.Format("{0},", Module1.PPMR[temp]));
                temp++;
            } while (temp < Module1.NFREQ);
        }
        csv.Write(("\nPPMQ "));
        temp = 0;
        if (0 < Module1.NFREQ)
        {
            do
            {
                csv.Write(String.Format("{0},", Module1.PPMQ[temp]));
                temp++;
            } while (temp < Module1.NFREQ);
        }
        csv.Write(("\nDATAW "));
        temp = 0;
        if (0 < (Module1.NFREQ * 2))
        {
            do
            {
                csv.Write(String.Format("{0},", Module1.DATAW[temp]));
                temp++;
            } while (temp < (Module1.NFREQ * 2));
        }
        csv.Write(String.Format("\nERRPER={0},IREP={1},IOUT={2}\n", Module1.ERRPER, Module1.IREP, Module1.IOUT));
    }
    //--------------------------------------------------
    unsafe public void LinePacket(Byte* a)
    {
        // Same decoding as code 5 in FindPacket: a 32-bit line number at byte 12, with the depth
        // reset.
        CurLine = (UInt32)(*(int*)(a + 12));

        LineDepth = 0;
    }
    unsafe public void MarkPacket(Byte* a)
    {
        // Same decoding as code 6 in FindPacket: a 32-bit mark at byte 8.
        Mark = (*(int*)(a + 8));
    }
    unsafe public void TempPacket(Byte* a)
    {
    }
    // This function is only valid if ListEnd-1 has valid time (99% GPS)...true by construction of proc list.
    bool TestProcessList()
    {
        //Used to test the size of the Processing list during Rollup mode processing
        if (true == FilterGeology)
        {
            // Only the non-rollup geology filter can return false here. With FilterGeology off or
            // in rollup mode the list is always ready.
            if (FilterGeologyRollup == false)
            {
                // The list is ready once its time span, as returned by ListTimeSeparation, reaches
                // GeologyFilterSize. When the span is zero or negative, it is ready only after
                // more than 1500 entries.
                int q = ListTimeSeparation(ListEnd - 1, ListStart);
                if (q >= GeologyFilterSize)
                {
                    return true;
                }
                if (q <= 0)
                {
                    if (ListSize(ListStart, ListEnd) > 1500)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        return true;
    }
    //-----------------------------------------------------------
    bool TestAddList()
    {
        //Used to test the size of the add list during Rollup mode processing
        if (ListAddSize() <= 0)
        {
            return (true);
        }
        int q = ListTimeSeparation(ListAdd - 1, ListStart);
        // A negative separation rejects the add list outright.
        if (q < 0)
        {
            return (false);
        }
        // Passes only while the span is below GeologyFilterSize and the list holds fewer than 1500
        // entries.
        if (q < GeologyFilterSize)
        {
            if (ListAddSize() < 1500)
            {
                return (true);
            }
        }
        return false;
    }
    //--------------------------------------------------
    bool TestRemoveList()
    {
        //Used to test the size of the remove list during Rollup processing
        if (ListRemoveSize() >= 1500)
        {
            return true;
        }
        int q = ListTimeSeparation(ListStart - 1, ListRemove);
        if (q >= GeologyFilterSize)
        {
            return true;
        }
        if (q < 0)
        {
            return true;
        }
        return false;
    }

    //--------------------------------------------------
    // Byte-by-byte conversion to double 
    unsafe private double strToDouble(Byte* a, int* position)
    {
        double digitWeight;
        Byte ch;
        // Reads digits from *position. A '-' is skipped, so the sign is lost, and '.' switches to
        // fractional digits. Example "12.5": 1, then 12, then 12 + 5*0.1 = 12.5.
        double temp = 0;
        digitWeight = 1;
        double valueScale = 10;
        int next;
        SByte exit;
        for (exit = 0; exit == 0; )
        {
            next = *position;
            ch = (Byte)(*(next + a));
            if (ch != '-')
            {
                if (ch == '.')
                {
                    digitWeight = 0.1;
                    valueScale = 1;
                }
                else if (ch >= '0' && ch <= '9')
                {
                    // Before the point valueScale is 10 and the weight is 1, so temp = temp*10 +
                    // digit. After the point temp is kept and each digit is scaled by a weight
                    // that shrinks tenfold.
                    temp = ((ch - 48) * digitWeight + valueScale * temp);
                    if (digitWeight != 1)
                    {
                        digitWeight = digitWeight / 10;
                    }
                }
                else
                {
                    // The first byte that is not a digit, '.' or '-' ends the number, and it is
                    // consumed too. *position therefore ends just past the separator.
                    exit = 1;
                }
            }
            next++;
            *position = next;
            // The scan also stops at index 256, the end of the buffer.
            exit = (SByte)((next < 256 && exit == 0) ? 0 : 1);
        }                       /* for(exit = 0; exit == 0;) */
        return temp;
    }
    //--------------------------------------------------
    // Byte-by-byte conversion to int
    unsafe private int strToNum(Byte* a, int* position)
    {
        SByte ch;
        int temp = 0;
        int next;
        SByte exit = 0;
        for (; exit == 0;)
        {
            next = *position;
            ch = (SByte)(*(next + a));
            if (ch != '-')
            {
                if (ch >= '0' && ch <= '9')
                {
                    // The integer version of the same scan: "42," returns 42 and leaves *position
                    // past the comma. Bytes of 128 or more read as negative SByte values and end
                    // the number.
                    temp = ch + temp * 10 - 48;
                }
                else
                {
                    exit = 1;
                }
            }
            next++;
            *position = next;
            exit = (SByte)((next < 256 && exit == 0) ? 0 : 1);
        }
        return temp;
    }
    //--------------------------------------------------
    // Byte-by-byte cionversion to hex
    unsafe private int strToHex(Byte* a, int* position)
    {
        // Reads exactly two characters and leaves *position unchanged. Only uppercase A to F count
        // as letter digits, any other byte counts as a 0 digit, and '-' is skipped with no shift.
        // Example: "3F" gives 3*16+15 = 63.
        int temp = 0;
        uint count;
        SByte ch;
        Byte* ptr = (Byte*)(*position + a);
        for (count = 2; count > 0; count-- )
        {
            ch = (SByte)(*ptr);
            if (ch != '-')
            {
                if (ch >= '0' && ch <= '9')
                {
                    temp = temp * 16 + ch - 48;
                }
                else if (ch >= 'A' && ch <= 'F')
                {
                    temp = ch + temp * 16 - 55;
                }
                else
                {
                    temp = temp * 16;
                }

            }
            ptr++;
        }
        return temp;
    }
    //--------------------------------------------------
    // Checks the packet to make sure it was copied correctly. If not enough header bytes are skipped,
    // previous bytes from the data field are used to calculate the checksum. 
    unsafe private UInt16 CheckSum(UInt16* a)
    {
        UInt32 result;
        int count;
        uint high;
        // The word count is byte 1 shifted right once, on a little-endian host.
        int length = (int)(*a >> 9);
        // A zero in word 3 (bytes 6 and 7) returns 0, and callers treat 0 as a valid packet.
        if (*(a + 3) == 0)
        {
            return 0;
        }
        high = 0;
        uint low = 0;
        // Sums the words in two running totals, adds a final odd word, folds carries back into 16
        // bits and returns the ones' complement. Example: a total of 0x1FFFE folds to 0xFFFF,
        // whose complement cast to 16 bits is 0.
        for (count = 0; count < length - 1; count += 2)
        {
            high += (*(a + count));
            low += (*(a + count + 1));
        }
        result = 0;
        if (count < length)
        {
            result = (*(a + count));
        }
        result = low + high + result;
        uint carry = (result >> 16);
        if (0 != carry)
        {
            do
            {
                result = (result & 0xffff) + carry;
                carry = result >> 16;
            }
            while (0 != carry);
        }
        return (UInt16)~result;
    }
    //-------------------------------------------

    unsafe private void printPacket(Byte* a, StreamWriter txt)
    {
        // Writes the first 8 header bytes in hex between braces. Every write checks Packet_Debug
        // again.
        if (Packet_Debug)
        {
            txt.Write(" { ");
        }
        for (int position = 0; position < 8; position++)
        {
            if (Packet_Debug)
            {
                txt.Write(String.Format("{0,2:X} ", *(a + position)));
            }
        }
        if (Packet_Debug)
        {
            txt.Write(" }  ");
        }
    }
    //----------------------------------

    unsafe private void cycleGPS()
    {
        // Copies latest into prior one field at a time at fixed byte offsets, so the gaps between
        // offsets (such as 12 to 15 and 25 to 31) are not copied.
        Byte* source = (Byte*)latest;
        Byte* target = (Byte*)prior;
        *(double*)target = *(double*)source;
        *(int*)(target + 8) = *(int*)(source + 8);
        *(double*)(target + 16) = *(double*)(source + 16);
        *(SByte*)(target + 24) = *(SByte*)(source + 24);
        *(double*)(target + 32) = *(double*)(source + 32);
        *(SByte*)(target + 40) = *(SByte*)(source + 40);
        *(SByte*)(target + 41) = *(SByte*)(source + 41);
        *(SByte*)(target + 42) = *(SByte*)(source + 42);
        *(double*)(target + 48) = *(double*)(source + 48);
        *(double*)(target + 56) = *(double*)(source + 56);
        *(SByte*)(target + 64) = *(SByte*)(source + 64);
        *(double*)(target + 72) = *(double*)(source + 72);
        *(SByte*)(target + 80) = *(SByte*)(source + 80);
        *(double*)(target + 88) = *(double*)(source + 88);
        *(int*)(target + 96) = *(int*)(source + 96);
        *(int*)(target + 100) = *(int*)(source + 100);
        *(double*)(target + 112) = *(double*)(source + 112);
        *(double*)(target + 104) = *(double*)(source + 104);
    }
    #region "IDisposable Support"

    protected virtual void Dispose(bool disposing)
    {
        // This_Dtor runs only when disposing is true.
        if (disposing)
        {
            This_Dtor();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Tells the garbage collector not to run a finalizer for this object after Dispose has
        // run.
        GC.SuppressFinalize(this);
    }
    #endregion
}
