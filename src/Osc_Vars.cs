namespace PC_Scope
{
    /// <summary>
    /// The state shared by the board link, the measurement and the display. Buffers 0-1 are the
    /// probe's voltage and current, 2-3 the reference (or the second probe in dual mode).
    /// </summary>
    public static class Osc_Vars
    {
        public static int[] CH1_Val = new int[512];
        public static int[] CH2_Val = new int[512];
        public static int[] CH21_Val = new int[512];
        public static int[] CH22_Val = new int[512];

        public static int[] Vmin = new int[4];
        public static int[] Vmax = new int[4];
        public static double[] THD = new double[4];
        public static double[] HarmonicsV1 = new double[32];
        public static double[] HarmonicsI1 = new double[32];
        public static double[] HarmonicsV2 = new double[32];
        public static double[] HarmonicsI2 = new double[32];

        // Per channel: RMS in counts about 2048, and the results in uF, kOhm, mH and radians.
        public static double[] Vrms = new double[2];
        public static double[] Irms = new double[2];
        public static double[] Cap = new double[2];
        public static double[] Res = new double[2];
        public static double[] End = new double[2];
        public static double[] Phase = new double[2];
        public static int[] sesFlag = new int[2];
        public static int[] ch_status = new int[2];
        public static int[] compare_result_count = new int[2];

        // As the board reports them: volt/div, frequency slot, range, scan, dual mode and the
        // signal_frequency_table index of each slot.
        public static byte CH1VoltDiv;
        public static byte CH1Freq;
        public static byte CH1Range;
        public static byte Scan;
        public static byte Dual_Mode;
        public static byte Dual_Mode2;
        public static byte[] freq_id = new byte[4];

        public static bool DeviceConnected;
        public static bool BlockReceive;
        public static bool BlockTransmit;
        public static int DataReceiveTimeOut;
        public static int ComTimeout;
        public static int fps;
        public static int timer_up;
        public static int timer_cursor;
        public static int name_flag;
        public static int next_point_flag;
        public static ushort TestID;
        public static int TestNumber;
    }
}
