using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// QuotedPrintable Encoder
    /// Following Per https://tools.ietf.org/html/rfc2045#section-6.7
    /// </summary>
    public class QuotedPrintable
    {
        /// <summary>
        /// Encodes the bytes (output in UTF-8 format)
        /// </summary>
        /// <param name="bytes">Bytes to be encoded</param>
        /// <returns>Quoted Printable encoded string (UTF-8 format)</returns>
        public static string Encode(byte[] bytes, Encoding encoding)
        {
            //need to control the lines as no more than 76 characters long
            //if 76 characters is reached before end of line, a soft break must be indicated with '='
            int currentLineLength = 0;

            StringBuilder sb = new StringBuilder();

            // Bytes are written as they are when in the printable range 33–126 except '=' (61).
            // All other bytes become "=XX". Lone LF is output as CRLF, and CR not followed by LF
            // is encoded as =0D.
            for (int i = 0; i < bytes.Length; i++)
            {
                //if first character is CR or LF, it still goes through encoding
                if (bytes[i] == 10 || bytes[i] == 13)
                {
                    //check next char, if is a LF and next char is contains CR, should only do CRLF
                    //if CR is not matched with LF, need to encode CR
                    if (bytes[i] == 13 && GetNextByte(i, bytes, 1) == 10) //given a new line with CRLF
                    {
                        //this is the CR, which will be ignored since its together with LF
                        CheckLineLength(76, ref currentLineLength, 0, sb);
                        // A CRLF pair is written as a hard line break. The LF is consumed by the
                        // increment below, so it is not processed again.
                        sb.Append("\r\n");
                        currentLineLength = 0;
                        //ignore next LF char by incrementing i the index
                        //will create problem if index i is not incremented if ignored
                        i+=1;
                    }
                    else
                    {
                        //if a LF is found, set new line or CR should be encoded to hexadecimal 3D which is =0D
                        //https://www.w3.org/Protocols/rfc1341/5_Content-Transfer-Encoding.html
                        if (bytes[i] == 10)
                        {
                            CheckLineLength(76, ref currentLineLength, 0, sb);
                            sb.Append("\r\n");
                            currentLineLength = 0;
                        }

                        //if a CR is found, encode to hex
                        if(bytes[i] == 13)
                        {
                            CheckLineLength(76, ref currentLineLength, 3, sb);
                            sb.Append("=" + ConvertToHex(bytes[i]));
                        }
                    }
                        
                }
                //space/tab etc are purposefully left as is, need to handle hex equalling space though
                else if ((bytes[i] >= 33 && bytes[i] <= 60)
                         || (bytes[i] >= 62 && bytes[i] <= 126))
                {
                    // Space (32) and tab (9) fall through to hex encoding here, because the
                    // literal range starts at 33.
                    CheckLineLength(76, ref currentLineLength, 1, sb);
                    sb.Append(Convert.ToChar(bytes[i]));
                }
                else
                {
                    CheckLineLength(76, ref currentLineLength, 3, sb);
                    sb.Append("=" + ConvertToHex(bytes[i]));
                }

                //for hexadecimal portions, =XX value first byte = and second byte hex value XX
                
            }


            return sb.ToString();
        }

        /// <summary>
        /// checks the current length of the line being added, and breaks up to a new line if need to create new line
        /// </summary>
        /// <param name="currentLineLength"></param>
        /// <param name="newStringLength"></param>
        /// <param name="sb"></param>
        private static void CheckLineLength(int maxLineLength, ref int currentLineLength, int newStringLength, StringBuilder sb)
        {
            // A soft break "=\r\n" is inserted when the line would reach the limit once the
            // trailing '=' is counted. With max 76 and length 73, adding 3 gives 77 ≥ 76 and
            // breaks, and the new line starts at length 3.
            if (currentLineLength + 1 == maxLineLength || (currentLineLength + newStringLength + 1 >= maxLineLength))
            {
                sb.Append("=\r\n");
                currentLineLength = newStringLength;
            }
            else
            {
                currentLineLength += newStringLength;
            }


        }

        /// <summary>
        /// gets the next byte to analyze
        /// </summary>
        /// <param name="index"></param>
        /// <param name="bytes"></param>
        /// <param name="shiftValue"></param>
        /// <returns></returns>
        private static int GetNextByte(int index, byte[] bytes, int shiftValue)
        {
            var pos = index + shiftValue;

            // Returns -1 when the position is outside the array, so a CR at the last byte never
            // matches LF.
            if (pos >= 0 && pos <= bytes.Length - 1 && bytes.Length != 0)
                return bytes[pos];

            return -1;


        }
        /// <summary>
        /// converts to hex format
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private static string ConvertToHex(byte number)
        {
            string value = Convert.ToString(number, 16).ToUpper(CultureInfo.InvariantCulture);
            // Pads to two digits, so 10 becomes "0A".
            return (value.Length == 2) ? value : "0" + value;
        }
    }
}
