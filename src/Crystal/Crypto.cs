using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Crystal {
    /// <summary>
    /// Static encryption class. 
    /// </summary>
    public static class Crypto {
        /// <summary>
        /// AES key. Should be 32 bytes.
        /// </summary>
        private static readonly byte[] Key = new byte[32];
        /// <summary>
        /// AES initialization vector. Should be 16 bytes.
        /// </summary>
        private static readonly byte[] IV = new byte[] { 100, 150, 231, 71, 237, 146, 78, 184, 52, 138, 167, 5, 142, 87, 167, 96 };

        /// <summary>
        /// Generates 32-byte AES key and 16-byte AES initialization vector.
        /// </summary>
        public static void GenerateKeys() {
            var key = new byte[32];
            var iv = new byte[16];
            var random = RandomNumberGenerator.Create();
            random.GetBytes(key);
            random.GetBytes(iv);
            LogWrap.Log(LogCat.Crystal, "Key: " + Util.BytesToIntsString(key) + "\nIV: " + Util.BytesToIntsString(iv));
        }

        /// <summary>
        /// Encrypts input byte array via AES encryption with the set key and IV.
        /// </summary>
        /// <param name="data">Byte array input.</param>
        /// <returns>Encrypted byte array.</returns>
        public static byte[] Encrypt(byte[] data) {
            if (data == null) {
                data = new byte[0];
            }
            using (var aes = Aes.Create()) {
                using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV)) {
                    return Crypt(data, encryptor);
                }
            }
        }

        /// <summary>
        /// Decrypts input byte array via AES decryption with the set key and IV.
        /// </summary>
        /// <param name="data">Encrypted byte array input.</param>
        /// <returns>Decrypted byte array.</returns>
        public static byte[] Decrypt(byte[] data) {
            if (data == null || data.Length == 0) {
                return new byte[0];
            }
            using (var aes = Aes.Create()) {
                using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV)) {
                    return Crypt(data, decryptor);
                }
            }
        }

        /// <summary>
        /// Copies stream (memory) from one byte array to another through the CryptoStream.
        /// </summary>
        /// <param name="data">Encrypted/decrypted byte array currently stored in memory.</param>
        /// <param name="cryptor">Implementation of ICryptoTransform. Typically an AES encryptor or decryptor.</param>
        /// <returns>New byte array bytestream copied to. This is the encrypted or decrypted byte array depending on 'cryptor' argument.</returns>
        private static byte[] Crypt(byte[] data, ICryptoTransform cryptor) {
            MemoryStream mStream = new MemoryStream();
            using (Stream cStream = new CryptoStream(mStream, cryptor, CryptoStreamMode.Write)) {
                cStream.Write(data, 0, data.Length);
            }
            return mStream.ToArray();
        }

        /// <summary>
        /// Generic encrypt to string call that sets the message properly for logging.
        /// </summary>
        /// <param name="bytes">Non-encrypted original bytes.</param>
        /// <param name="input">Non-encrypted tooled string from input.</param>
        /// <param name="inputType">Input type.</param>
        /// <returns>Encrypted string.</returns>
        private static string EncryptToString(byte[] bytes, string input, Type inputType) {
            byte[] encBytes = Encrypt(bytes);
            string output = Util.BytesToString(encBytes);
            if (LogWrap.DbgCrystal) {
                LogEncrypt(input, inputType, bytes, encBytes, output);
            }
            return output;
        }

        /// <summary>
        /// Encrypts input BitArray into Base64 encoded string.
        /// </summary>
        /// <param name="input">BitArray, should have length of multiple of 8.</param>
        /// <returns>Encrypted Base64 string.</returns>
        public static string EncryptBitArray(BitArray input) {
            string str = string.Empty;
            if (input == null || input.Length % 8 != 0) {
                LogWrap.LogErrorFormat("Input BitArray length is not a multiple of 8. Its length is {0}.", input == null ? 0 : input.Length);
            } else {
                byte[] bytes = new byte[input.Length / 8];
                input.CopyTo(bytes, 0);
                str = EncryptToString(bytes, Util.BitArrayToString(input), input.GetType());
            }
            return str;
        }

        /// <summary>
        /// Encrypts input 32-bit integer into Base64 encoded string.
        /// </summary>
        /// <param name="input">32-bit integer.</param>
        /// <returns>Encrypted Base64 string.</returns>
        public static string EncryptInt32(int input) {
            return EncryptToString(BitConverter.GetBytes(input), input.ToString(), input.GetType());
        }

        /// <summary>
        /// Encrypts input single float into Base64 encoded string.
        /// </summary>
        /// <param name="input">Single float.</param>
        /// <returns>Encrypted Base64 string.</returns>
        public static string EncryptFloat(float input) {
            return EncryptToString(BitConverter.GetBytes(input), input.ToString(), input.GetType());
        }

        /// <summary>
        /// Encrypts input string into Base64 encoded string.
        /// </summary>
        /// <param name="input">String.</param>
        /// <returns>Encrypted Base64 string.</returns>
        public static string EncryptString(string input) {
            if (input == null) input = string.Empty;
            return EncryptToString(Encoding.UTF8.GetBytes(input), input.ToString(), input.GetType());
        }

        /// <summary>
        /// Decrypts input Base64 encoded string into original BitArray.
        /// </summary>
        /// <param name="strBase64">Encrypted Base64 encoded string.</param>
        /// <param name="defaultBits">Number of default bits in case no bytes to decrypt.</param>
        /// <returns>Decrypted BitArray.</returns>
        public static BitArray DecryptBitArray(string strBase64, int defaultBits) {
            BitArray output = new BitArray(defaultBits);
            byte[] encBytes = Util.StringToBytes(strBase64);
            byte[] decBytes = Decrypt(encBytes);
            if (decBytes != null && decBytes.Length > 0) {
                output = new BitArray(decBytes);
            }
            if (LogWrap.DbgCrystal) {
                LogDecrypt(strBase64, encBytes, decBytes, Util.BitArrayToString(output), output.GetType());
            }
            return output;
        }

        /// <summary>
        /// Decrypts input Base64 encoded string into original 32-bit integer.
        /// </summary>
        /// <param name="strBase64">Encrypted Base64 encoded string.</param>
        /// <returns>Decrypted 32-bit integer.</returns>
        public static int DecryptInt32(string strBase64) {
            int output = 0;
            byte[] encBytes = Util.StringToBytes(strBase64);
            byte[] decBytes = Decrypt(encBytes);
            if (decBytes != null && decBytes.Length == 4) {
                output = BitConverter.ToInt32(decBytes, 0);
            }
            if (LogWrap.DbgCrystal) {
                LogDecrypt(strBase64, encBytes, decBytes, output.ToString(), output.GetType());
            }
            return output;
        }

        /// <summary>
        /// Decrypts input Base64 encoded string into original single float.
        /// </summary>
        /// <param name="strBase64">Encrypted Base64 encoded string.</param>
        /// <returns>Decrypted single float.</returns>
        public static float DecryptFloat(string strBase64) {
            float output = 0f;
            byte[] encBytes = Util.StringToBytes(strBase64);
            byte[] decBytes = Decrypt(encBytes);
            if (decBytes != null && decBytes.Length == 4) {
                output = BitConverter.ToSingle(decBytes, 0);
            }
            if (LogWrap.DbgCrystal) {
                LogDecrypt(strBase64, encBytes, decBytes, output.ToString(), output.GetType());
            }
            return output;
        }

        /// <summary>
        /// Decrypts input Base64 encoded string into original string.
        /// </summary>
        /// <param name="strBase64">Encrypted Base64 encoded string.</param>
        /// <returns>Decrypted string.</returns>
        public static string DecryptString(string strBase64) {
            string output = string.Empty;
            byte[] encBytes = Util.StringToBytes(strBase64);
            byte[] decBytes = Decrypt(encBytes);
            if (decBytes != null) {
                output = Encoding.UTF8.GetString(decBytes);
            }
            if (LogWrap.DbgCrystal) {
                LogDecrypt(strBase64, encBytes, decBytes, output, output.GetType());
            }
            return output;
        }

        #region Test/Debug

        /// <summary>
        /// Runs the encryption logging setup with given input.
        /// </summary>
        /// <param name="bytes">Non-encrypted original bytes.</param>
        /// <param name="encBytes">Encrypted bytes.</param>
        /// <param name="encStr">Encrypted string.</param>
        private static void LogEncrypt(string input, Type t, byte[] bytes, byte[] encBytes, string encStr) {
            LogWrap log = new LogWrap(LogCat.Crystal);
            log.AppendFormat("Running encryption on {0}:", t.ToString());
            log.AppendFormat("\nInput data as {0}: {1}", t.ToString(), input);
            log.AppendFormat("\nInput data as bytes: {0}", Util.BytesToIntsString(bytes));
            log.AppendFormat("\nEncrypted data as bytes: {0}", Util.BytesToIntsString(encBytes));
            log.AppendFormat("\nEncrypted data as Base64 string (ready for disk storage): {0}", encStr);
            log.Output();
        }

        /// <summary>
        /// Runs the decryption logging setup with given input.
        /// </summary>
        /// <param name="encStr">Encrypted string from disk.</param>
        /// <param name="encBytes">Encrypted bytes.</param>
        /// <param name="decBytes">Decrypted bytes.</param>
        /// <param name="output">Output converted from bytes.</param>
        private static void LogDecrypt(string encStr, byte[] encBytes, byte[] decBytes, string output, Type t) {
            LogWrap log = new LogWrap(LogCat.Crystal);
            log.AppendFormat("Running decryption on {0}:", t.ToString());
            log.AppendFormat("\nEncrypted data as Base64 string (from disk storage): {0}", encStr);
            log.AppendFormat("\nEncrypted data as bytes: {0}", Util.BytesToIntsString(encBytes));
            log.AppendFormat("\nDecrypted data as bytes: {0}", Util.BytesToIntsString(decBytes));
            log.AppendFormat("\nDecrypted data as {0}: {1}", t.ToString(), output);
            log.Output();
        }

        /// <summary>
        /// Runs all encrypt/decrypt test methods. May not account for edge cases where input data length exceed some limit.
        /// </summary>
        public static void Test() {
            // RUN TESTS
            LogWrap.Log(LogCat.Crystal, "<color=cyan><b>=============== RUNNING CRYPTO TESTS ===============</b></color>");

            // BitArray tests
            EncryptBitArray(new BitArray(new bool[] { false, true, false, false }));
            EncryptBitArray(new BitArray(0));
            EncryptBitArray(new BitArray(new bool[] { true, true, true, false, false, false, false, false }));
            EncryptBitArray(new BitArray(new int[] { 1, 7, 0, int.MaxValue }));
            DecryptBitArray(null, 8);
            DecryptBitArray(string.Empty, 8);
            DecryptBitArray("ASEAMaAZZgddXwHBVAcZxQ==", 8);
            DecryptBitArray("MzgU0Ttgp+b7OtVOnaK1Eg==", 8);
            DecryptBitArray("3Txd3QBEDBrt9MVsTyI5CQ==", 8);

            // Integer tests
            EncryptInt32(0);
            EncryptInt32(13);
            EncryptInt32(int.MinValue);
            EncryptInt32(int.MaxValue);
            DecryptInt32(string.Empty);
            DecryptInt32(null);
            DecryptInt32("NotBase64");
            DecryptInt32("f/UiWwPmWR9uWgPp8Zzi4Q==");

            // Float tests
            EncryptFloat(0f);
            EncryptFloat(13.333f);
            EncryptFloat(float.MinValue);
            EncryptFloat(float.MaxValue);
            DecryptFloat("Ih8C5IjX0M+p1LBLBOgPNA==");
            DecryptFloat(string.Empty);
            DecryptFloat("WZM /k9GNp/C3PUqe4d9SOA==");
            DecryptFloat("a9/Ry8c2BUu+aQjJA4EKYA==");

            // String tests
            EncryptString(string.Empty);
            EncryptString(null);
            EncryptString("Standard");
            EncryptString("Special Potion++");
            DecryptString(string.Empty);
            DecryptString("R6BCVhKLf6WRxFOE6LA2HA==");
            DecryptString("qyOn5C/CnXnJUqEId5CBaqJNgx+7SlIZLwxuVuAuUM4=");

            // Raw byte array tests
            byte[] input = new byte[] { 1, 2, 3, 4 };
            byte[] enc = Encrypt(input);
            string encStr = Util.BytesToString(enc);
            byte[] encStrBytes = Util.StringToBytes(encStr);
            byte[] dec = Decrypt(encStrBytes);
            LogEncrypt(Util.BytesToIntsString(input), input.GetType(), input, enc, encStr);
            LogDecrypt(encStr, encStrBytes, dec, Util.BytesToIntsString(dec), input.GetType());

            LogWrap.Log(LogCat.Crystal, "<color=cyan><b>=============== FINISHED CRYPTO TESTS ===============</b></color>");
        }

        #endregion // Test/Debug
    }
}
