/*
 * Reversibly scrambles text. Encrypt XORs each UTF-8 byte with XOR_MASK when UseXor is set and
 * Base64-encodes the bytes. It then swaps each Base64 character for the one at the same position
 * in SHUFFLED64, rotates the result left by shift, and puts any "=" padding back at the end.
 * Decrypt undoes these steps in reverse order, so both sides must use the same shift and the same
 * UseXor.
 */
using System;
using System.Linq;
using System.Text;

namespace SolleZa.Common
{
    public class XorCipher
    {
        public bool UseXor { get; set; }

        private const string BASE64 = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

        private const string SHUFFLED64 = "pI8KrRWSDEFk2LM0eyu9HAO1CdoQiP7T/+NqUjYfBnG4ltb35sZcmJ6whXvaVzgx";
        private const int XOR_MASK = 75;

        public XorCipher()
        {
            // The XOR step is on by default.
            UseXor = true;
        }

        public string Encrypt(string plantext, int shift = 0)
        {
            var originalBytes = Encoding.UTF8.GetBytes(plantext);
            var xBytes = new byte[originalBytes.Length];
            if (UseXor)
            {
                for (int i = 0; i < originalBytes.Length; i++)
                {
                    var b = originalBytes[i];
                    // XOR with the same mask twice gives back the original byte, which is what
                    // Decrypt relies on.
                    xBytes[i] = (byte)(b ^ XOR_MASK);
                }
            }
            else
            {
                xBytes = originalBytes;
            }
            return Encrypt(xBytes, shift);
        }

        private string Encrypt(byte[] plaintextBytes, int shift = 0)
        {
            // Base64 needs 4 characters per 3 bytes, rounded up, and 2n+4 always covers that. For
            // example, 1 byte needs 4 characters and gets 6, while 0 bytes need none and get 4.
            char[] base64Chars = new char[plaintextBytes.Length * 2 + 4];
            StringBuilder cipheredBase64Chars = new StringBuilder();
            StringBuilder equalSign = new StringBuilder();

            // Only the returned count of characters is valid; the rest of the buffer is ignored.
            var length = Convert.ToBase64CharArray(plaintextBytes, 0, plaintextBytes.Length, base64Chars, 0);

            for (int i = 0; i < length; i++)
            {
                var b64char = base64Chars[i];
                // Padding is set aside so it is neither substituted nor rotated and stays last.
                if (b64char == '=')
                {
                    equalSign.Append(b64char);
                }
                else
                {
                    int indexOfB64 = BASE64.IndexOf(b64char);
                    cipheredBase64Chars.Append(SHUFFLED64[indexOfB64]);
                }
            }

            // Rotation wraps around the length, and Math.Max keeps empty input from a modulo by
            // zero. With 8 characters, a shift of 10 becomes 2 and "ABCDEFGH" becomes "CDEFGHAB".
            // A negative shift leaves the text unrotated.
            shift %= Math.Max(1, cipheredBase64Chars.Length);
            var shiftedText = cipheredBase64Chars.ToString();
            if (shift > 0)
            {
                shiftedText = shiftedText.Substring(shift) + shiftedText.Substring(0, shift);
            }

            return shiftedText + equalSign.ToString();
        }

        public string Decrypt(string encrypted, int shift = 0)
        {
            // The cipher text is all ASCII, so each character becomes one byte.
            var bytes = Decrypt(Encoding.UTF8.GetBytes(encrypted), shift);
            if (UseXor)
            {
                var xBytes = new byte[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    var b = bytes[i];
                    xBytes[i] = (byte)(b ^ XOR_MASK);
                }

                return Encoding.UTF8.GetString(xBytes, 0, xBytes.Length);
            }
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        public byte[] Decrypt(byte[] encryptedBytes, int shift = 0)
        {
            StringBuilder cipherWithEqualSign = new StringBuilder();
            StringBuilder cipherWithoutEqualSign = new StringBuilder();

            for (int i = 0; i < encryptedBytes.Length; i++)
            {
                var b = encryptedBytes[i];
                if (b == '=')
                {
                    cipherWithEqualSign.Append((char)b);
                }
                else
                {
                    // A character that is neither in SHUFFLED64 nor "=" gives index -1, and the
                    // lookup throws.
                    int indexOfShuffled = SHUFFLED64.IndexOf((char)b);
                    cipherWithoutEqualSign.Append(BASE64[indexOfShuffled]);
                }
            }

            var encryptedText = cipherWithoutEqualSign.ToString();

            shift %= Math.Max(1, cipherWithoutEqualSign.Length);
            if (shift > 0)
            {
                // Rotates right by the same amount to undo Encrypt: "CDEFGHAB" with shift 2 gives
                // "AB" + "CDEFGH".
                encryptedText = encryptedText.Substring(encryptedText.Length - shift) + encryptedText.Substring(0, encryptedText.Length - shift);
            }

            encryptedText += cipherWithEqualSign.ToString();

            // The padding must be back at the end before decoding, as Base64 requires.
            return Convert.FromBase64String(encryptedText);
        }
    }
}
