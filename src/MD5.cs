/*
 * Computes the MD5 digest of a string's UTF-8 bytes and returns it as 32 lowercase hex digits.
 * GenerateDigest sizes the padded message to whole 64-byte blocks and builds each block's sixteen
 * 32-bit words, either straight from the input or from a padded copy. It then runs the 64-step
 * compression on a copy of the four-word state and adds the result back into the state. The two
 * static tables are indexed by step number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace ESRI.ArcGIS.MetadataTranslator {
public class MD5 {
    private static int[] sR = {
	            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 
	            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 
	            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
	            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21
	    };//Per-round shift amounts – the amount by which each MD5 algorithm loop is shifted 
    private static uint[] sK = {
	            0xd76aa478, 0xe8c7b756, 0x242070db,
	            0xc1bdceee, 0xf57c0faf, 0x4787c62a, 0xa8304613, 0xfd469501,
	            0x698098d8, 0x8b44f7af, 0xffff5bb1, 0x895cd7be, 0x6b901122,
	            0xfd987193, 0xa679438e, 0x49b40821, 0xf61e2562, 0xc040b340,
	            0x265e5a51, 0xe9b6c7aa, 0xd62f105d, 0x02441453, 0xd8a1e681,
	            0xe7d3fbc8, 0x21e1cde6, 0xc33707d6, 0xf4d50d87, 0x455a14ed,
	            0xa9e3e905, 0xfcefa3f8, 0x676f02d9, 0x8d2a4c8a, 0xfffa3942,
	            0x8771f681, 0x6d9d6122, 0xfde5380c, 0xa4beea44, 0x4bdecfa9,
	            0xf6bb4b60, 0xbebfbc70, 0x289b7ec6, 0xeaa127fa, 0xd4ef3085,
	            0x04881d05, 0xd9d4d039, 0xe6db99e5, 0x1fa27cf8, 0xc4ac5665,
	            0xf4292244, 0x432aff97, 0xab9423a7, 0xfc93a039, 0x655b59c3,
	            0x8f0ccc92, 0xffeff47d, 0x85845dd1, 0x6fa87e4f, 0xfe2ce6e0,
	            0xa3014314, 0x4e0811a1, 0xf7537e82, 0xbd3af235, 0x2ad7d2bb,
	            0xeb86d391
	    };
    /// <summary>
    /// Swaps byte order so that each state word prints its lowest byte first, e.g. 0x67452301
    /// prints as "01234567".
    /// </summary>
    static uint ReverseBytes(uint value) {
        return (value & 0x000000FF) << 24 |
               (value & 0x0000FF00) << 8 |
               (value & 0x00FF0000) >> 8 |
               (value & 0xFF000000) >> 24;
    }
    /// <summary>
    /// c always comes from sR, which lies between 4 and 23, so neither shift reaches 32.
    /// </summary>
    static uint LeftRotate(uint x, int c) {
        return (x << c) | (x >> (32 - c));
    }
     
    public static string GenerateDigest(string input) {
        byte[] inputBytes = Encoding.UTF8.GetBytes(input);
        int inputLen = inputBytes.Length;

        // 512位一组
        int k = inputLen + 64 - (inputLen % 64);
        // Padding needs one 0x80 byte plus 8 length bytes, so a remainder of 56 or more adds a
        // block. For example, 3 bytes give 64 bytes in total, while 56 and 64 bytes both give 128.
        if (inputLen % 64 >= 56) {
            k += 64;
        }
        int chunkNum = k / (512 / 8);
    

        // 初始化变量
        uint[] M = new uint[16];
        uint A = 0x67452301;
        uint B = 0xefcdab89;
        uint C = 0x98badcfe;
        uint D = 0x10325476;

        // 对每个512bit(64bytes)分组做摘要
        for (int n = 0; n < chunkNum; n++) {
            int startIdx = n * 64;

            // 末尾分组进行填充
            if (startIdx + 64 > inputLen) {
                // copy末尾的bit
                int numIdx = Math.Max(0, inputLen - startIdx);
                byte[] paddedBytes = new byte[64];
                if (numIdx > 0) {
                    Array.Copy(inputBytes, n * 64, paddedBytes, 0, numIdx);
                }
    
                // 追加上 1
                if (startIdx <= inputLen) {
                    // The marker goes in the block where the data ends, including a block that
                    // starts exactly at the end. With 64 input bytes it lands at byte 0 of block
                    // two; with 56 it lands at byte 56 of block one, and block two gets none.
                    paddedBytes[numIdx] = 0x80;
                }
   
                // 最后64位表示原信息的位数
                if (n == chunkNum - 1) {
                    // Only the last block carries the length: the bit count is written as four
                    // bytes at offset 56, and bytes 60 to 63 stay zero.
                    byte[] bitLenBytes = BitConverter.GetBytes(inputLen * 8);
                    bitLenBytes.CopyTo(paddedBytes, 56);
                }

                // 处理当前分组的数据
                for (int j = 0; j < 16; j++) {
                    M[j] = BitConverter.ToUInt32(paddedBytes, j * 4);
                }
            }
             
            else {
                for (int j = 0; j < 16; j++) {
                    M[j] = BitConverter.ToUInt32(inputBytes, startIdx + j * 4);
                }
            }

            // 初始化副本使用的变量
            uint a = A;
            uint b = B;
            uint c = C;
            uint d = D;

            // Each quarter of the steps has its own mixing function f and word order j, e.g. step
            // 17 reads word (5*17+1)%16 = 6.
            for (uint i = 0; i < 64; i++) {
                uint f, j;
                if (i <= 15) { // 0<= i <= 15
                    f = (b & c) | ((~b) & d);
                    j = i;
                } else if (16 <= i && i <= 31) {// 16 <= i <= 31
                    f = (d & b) | ((~d) & c);
                    j = (5 * i + 1) % 16;
                } else if (32 <= i && i <= 47) {// 32 <= i <= 47
                    f = b ^ c ^ d;
                    j = (3 * i + 5) % 16;
                } else {// 48 <= i <= 63
                    f = c ^ (b | (~d));
                    j = (7 * i) % 16;
                }

                // The working words shift one position each step, and only b receives the newly
                // mixed value.
                uint temp = d;
                d = c;
                c = b;
                b = b + LeftRotate((a + f + sK[i] + M[j]), sR[i]);
                a = temp;
            }

            // Adding the block result to the running state makes each block depend on all earlier
            // ones.
            A += a;
            B += b;
            C += c;
            D += d;
        }
        //得到32位十六进制的摘要信息
        return ReverseBytes(A).ToString("x8") +
                ReverseBytes(B).ToString("x8") +
                ReverseBytes(C).ToString("x8") +
                ReverseBytes(D).ToString("x8");
    }
}
}
