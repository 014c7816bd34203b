/*
 * Converts between bytes exchanged with a terminal and the numeric codes the console layer works
 * with. TranslateControlCharacter and TranslateEscapeSequence map incoming control bytes and
 * escape-sequence tails to codes. The Get...Sequence methods build outgoing ESC-prefixed byte
 * arrays for cursor movement, positioning, erasing and two special functions. The cursor direction
 * codes 1001 to 1004 work in both directions: TranslateEscapeSequence returns them for ESC [ A..D
 * input, and GetCursorMoveSequence turns them back into those same bytes.
 */
using System;
using EnterpriseDT.Net.FtpServer.SFtp.Console;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
    /// <summary>
    ///  Class containing constants and methods for the terminals
    /// </summary>
    public class Terminal
    {
        /// <summary>
        /// Byte values that the translation methods match against and the sequence builders emit;
        /// several of them are written after ESC in the outgoing sequences.
        /// </summary>
        public const byte ETX = 0x0003;
        public const byte EOT = 0x0004;
        public const byte BS = 0x0008;
        public const byte DEL = 0x007F;
        public const byte HT = 0x0009;
        public const byte FF = 0x000c;
        public const byte SGR = 0x0001;
        public const byte CAN = 0x0018;
        public const byte ESC = 0x001b;
        public const byte LSB = 0x005b;
        public const byte SEMICOLON = 0x003b;
        public const byte A = 0x0041;
        public const byte B = 0x0042;
        public const byte C = 0x0043;
        public const byte D = 0x0044;
        public const byte E = 0x0045;
        public const byte H = 0x0048;
        public const byte f = 0x0066;
        public const byte r = 0x0072;
        public const byte LE = 0x004B;
        public const byte SE = 0x004A;

        /// <summary>
        /// Terminal's term environment variable
        /// </summary>
        private string _term;

        public Terminal(string term)
        {
            _term = term;
        }

        /// <summary>
        /// Maps one input byte to a console code. Only the seven listed control bytes are
        /// translated; any other value, including printable characters, comes back unchanged.
        /// Example: 0x08 (BS) gives 1303, and 0x41 gives 0x41.
        /// </summary>
        public int TranslateControlCharacter(int c)
        {
            int ret;

            switch (c)
            {
                case Terminal.BS:
                    ret = 1303;
                    break;
                case Terminal.HT:
                    ret = 1301;
                    break;
                case Terminal.ESC:
                    ret = 1200;
                    break;
                case Terminal.SGR:
                    ret = 1304;
                    break;
                case Terminal.EOT:
                    ret = 1306;
                    break;
                case Terminal.ETX:
                    ret = 1307;
                    break;
                case Terminal.DEL:
                    ret = 1302;
                    break;
                default:
                    ret = c;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Takes the bytes that followed ESC and returns a code. '[' followed by A, B, C or D gives
        /// 1001 to 1004, and any other pair gives 1202. A buffer with fewer than two elements
        /// raises IndexOutOfRangeException, which is caught and gives 1201. Example: {0x5B, 0x43}
        /// returns 1003.
        /// </summary>
        public int TranslateEscapeSequence(int[] buffer)
        {
            int ret;

            try
            {
                if (buffer[0] == Terminal.LSB)
                {
                    switch (buffer[1])
                    {
                        case Terminal.A:
                            ret = 1001;
                            break;
                        case Terminal.B:
                            ret = 1002;
                            break;
                        case Terminal.C:
                            ret = 1003;
                            break;
                        case Terminal.D:
                            ret = 1004;
                            break;
                        default:
                            ret = 1202;
                            break;
                    }
                }
                else
                {
                    ret = 1202;
                }
            }
            catch (IndexOutOfRangeException)
            {
                ret = 1201;
            }
            return ret;
        }

        /// <summary>
        /// Builds times copies of the three-byte sequence ESC [ letter, choosing the letter from
        /// the direction code with the same mapping as TranslateEscapeSequence. Example: direction
        /// 1004 and times 2 give ESC [ D ESC [ D, six bytes.
        /// </summary>
        public byte[] GetCursorMoveSequence(int direction, int times)
        {
            byte[] buf = null;

            // Both branches allocate 3 * times bytes. times 0 yields an empty array, and a
            // direction outside 1001 to 1004 leaves every third byte as zero.
            if (times == 1)
            {
                buf = new byte[3];
            }
            else
            {
                buf = new byte[times * 3];
            }

            // The two increments advance i by three on each pass, so each pass fills one whole ESC
            // [ letter triple.
            for (int i = 0; i < times * 3; i += 2, i++)
            {
                buf[i] = Terminal.ESC;
                buf[i + 1] = Terminal.LSB;
                switch (direction)
                {
                    case 1001:
                        buf[i + 2] = Terminal.A;
                        break;
                    case 1002:
                        buf[i + 2] = Terminal.B;
                        break;
                    case 1003:
                        buf[i + 2] = Terminal.C;
                        break;
                    case 1004:
                        buf[i + 2] = Terminal.D;
                        break;
                }
            }

            return buf;
        }

        /// <summary>
        /// pos holds the row, then the column. == compares array references, so only the
        /// ConsoleCommand.HOME_POSITION instance itself gets the short ESC [ H form; any other
        /// array, even one with equal contents, takes the numeric path.
        /// </summary>
        public byte[] GetCursorPositioningSequence(int[] pos)
        {
            byte[] buf = null;

            if (pos == ConsoleCommand.HOME_POSITION)
            {
                buf = new byte[3];
                buf[0] = Terminal.ESC;
                buf[1] = Terminal.LSB;
                buf[2] = Terminal.H;
            }
            else
            {
                byte[] ybuf = this.TranslateIntToDigitCodes(pos[0]);   // row position
                byte[] xbuf = this.TranslateIntToDigitCodes(pos[1]);   // col position

                int index = 0;
                // Four fixed bytes (ESC, '[', ';' and H) plus the decimal digits of both numbers.
                // Example: pos {5, 12} gives 4 + 1 + 2 = 7 bytes, ESC [ 5 ; 1 2 H.
                buf = new byte[4 + ybuf.Length + xbuf.Length];
                buf[0] = Terminal.ESC;
                buf[1] = Terminal.LSB;
                Array.Copy(ybuf, 0, buf, 2, ybuf.Length);
                index = 2 + ybuf.Length;
                buf[index] = Terminal.SEMICOLON;
                index++;
                Array.Copy(xbuf, 0, buf, index, xbuf.Length);
                index += xbuf.Length;
                buf[index] = Terminal.H;
            }
            return buf;
        }

        /// <summary>
        /// For the six listed codes, returns ESC [ followed by an optional '1' or '2' and then LE
        /// or SE. Any other code, including 1102, returns null.
        /// </summary>
        public byte[] GetEraseSequence(int eraseFunc)
        {
            byte[] buf = null;

            switch (eraseFunc)
            {
                case 1100:
                    buf = new byte[3];
                    buf[0] = Terminal.ESC;
                    buf[1] = Terminal.LSB;
                    buf[2] = Terminal.LE;
                    break;
                case 1101:
                    buf = new byte[4];
                    buf[0] = Terminal.ESC;
                    buf[1] = Terminal.LSB;
                    buf[2] = (byte)'1';
                    buf[3] = Terminal.LE;
                    break;
                case 1103:
                    buf = new byte[4];
                    buf[0] = Terminal.ESC;
                    buf[1] = Terminal.LSB;
                    buf[2] = (byte)'2';
                    buf[3] = Terminal.LE;
                    break;
                case 1104:
                    buf = new byte[3];
                    buf[0] = Terminal.ESC;
                    buf[1] = Terminal.LSB;
                    buf[2] = Terminal.SE;
                    break;
                case 1105:
                    buf = new byte[4];
                    buf[0] = Terminal.ESC;
                    buf[1] = Terminal.LSB;
                    buf[2] = (byte)'1';
                    buf[3] = Terminal.SE;
                    break;
                case 1106:
                    buf = new byte[4];
                    buf[0] = Terminal.ESC;
                    buf[1] = Terminal.LSB;
                    buf[2] = (byte)'2';
                    buf[3] = Terminal.SE;
                    break;
            }
            return buf;
        }

        /// <summary>
        /// Returns the two bytes ESC '7' for 1051 and ESC '8' for 1052, and null for any other
        /// function code.
        /// </summary>
        public byte[] GetSpecialSequence(int function)
        {
            byte[] buf = null;

            switch (function)
            {
                case 1051:
                    buf = new byte[2];
                    buf[0] = Terminal.ESC;
                    buf[1] = (byte)'7';
                    break;
                case 1052:
                    buf = new byte[2];
                    buf[0] = Terminal.ESC;
                    buf[1] = (byte)'8';
                    break;
            }
            return buf;
        }

        /// <summary>
        /// No setup bytes are produced; returning an empty array rather than null lets the result
        /// be written out as it is.
        /// </summary>
        public byte[] GetInitSequence()
        {
            return new byte[]{};
        }

        /// <summary>
        /// Equals the two elements, buffer[0] and buffer[1], that TranslateEscapeSequence examines
        /// after ESC.
        /// </summary>
        public int GetAtomicSequenceLength()
        {
            return 2;
        }

        /// <summary>
        /// Writes the number in decimal and takes the ASCII byte of each character, so 42 gives
        /// {0x34, 0x32}. GetCursorPositioningSequence uses this for the row and column digits.
        /// </summary>
        public byte[] TranslateIntToDigitCodes(int i)
        {
            return System.Text.Encoding.ASCII.GetBytes(i.ToString());
        }
    }
}
